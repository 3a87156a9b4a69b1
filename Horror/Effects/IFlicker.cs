/*
 * A flicker effect with a settable intensity and a random seed.
 */
namespace Horror.Effects
{
    public interface IFlicker
    {
        float Intensity { get; set; }

        float Seed { get; set; }
    }
}
