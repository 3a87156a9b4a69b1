/*
 * Names an actor's body pose, either standing or crouching.
 */
namespace Horror
{
    public enum ActorPose
    {
        Standing,
        Crouching
    }
}
