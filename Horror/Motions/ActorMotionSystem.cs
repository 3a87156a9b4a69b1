/*
 * Concrete forms of the generic motion info and motion system, keyed by ActorMotionId.
 */
namespace Horror.Motions
{
    [System.Serializable]
    public class ActorMotionInfo : MotionInfo<ActorMotionId>
    {

    }

    [System.Serializable]
    public class ActorMotionSystem : MotionSystem<ActorMotionInfo, ActorMotionId>
    {

    }
}
