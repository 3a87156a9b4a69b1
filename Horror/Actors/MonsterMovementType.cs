/*
 * Names a monster's movement pace, from Walk at zero up to SpeedRun.
 */
namespace Horror.Actors
{
    public enum MonsterMovementType
    {
        Walk = 0,
        Run,
        SpeedRun
    }
}
