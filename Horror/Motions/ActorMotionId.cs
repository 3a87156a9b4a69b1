/*
 * Identifies an actor motion; Wakeup is the only one defined.
 */
namespace Horror.Motions
{
    public enum ActorMotionId
    {
        Wakeup
    }
}
