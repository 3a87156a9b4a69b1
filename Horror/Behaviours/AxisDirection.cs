/*
 * Names the six signed directions along the three axes.
 */
namespace Horror.Behaviours
{
    public enum AxisDirection
    {
        Forward,
        Backward,
        Left,
        Right,
        Up,
        Down
    }
}
