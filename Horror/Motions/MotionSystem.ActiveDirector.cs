/*
 * Exposes the active motion's PlayableDirector, or null when no motion is active.
 */
using UnityEngine.Playables;

namespace Horror.Motions
{
    public abstract partial class MotionSystem<TInfo, T>
    {
        public PlayableDirector ActiveDirector => ActiveMotion != null ? ActiveMotion.director : null;
    }
}
