/*
 * Names the states an actor can be in, with Movement fixed at zero.
 */
namespace Horror.Actors
{
    public enum ActorState
    {
        Movement = 0,
        Climbling,
        Freeze
    }
}
