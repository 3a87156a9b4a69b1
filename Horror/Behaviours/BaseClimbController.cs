/*
 * Base for climbers that follow one ClimbableObject target. Assigning Target runs OnDeattachTarget
 * for the old target and OnAttachTarget for the new one, each skipped when that side is null.
 * Subclasses supply the actual movement.
 */
using System;
using UnityEngine;

namespace Horror.Behaviours
{
    [RequireComponent(typeof(Collider)), Serializable]
    public abstract class BaseClimbController : MonoBehaviour
    {
        [SerializeField]
        public float climbSpeed;

        private ClimbableObject m_ClimbTarget = null;

        public ClimbableObject Target 
        { 
            get => m_ClimbTarget; 
            set
            {
                // The detach hook runs while the field still holds the old target, and the attach
                // hook runs after the swap; assigning the same target again runs both.
                CallIfTargetNotNull(OnDeattachTarget);
                m_ClimbTarget = value;
                CallIfTargetNotNull(OnAttachTarget);
            }
        }

        public bool HasTarget => Target != null;

        public void Move(AxisDirection direction)
        {
            // Any other AxisDirection value does nothing.
            switch (direction)
            {
                case AxisDirection.Forward:     MoveForward();      break;
                case AxisDirection.Backward:    MoveBackward();     break;
            }
        }

        public abstract void MoveForward();

        public abstract void MoveBackward();

        public abstract void Move(float direction);

        protected virtual void OnAttachTarget()
        {

        }

        protected virtual void OnDeattachTarget()
        {

        }

        private void CallIfTargetNotNull(Action action)
        {
            // Reads the field at call time, so the same helper tests the old target before
            // assignment and the new one after it.
            if(m_ClimbTarget == null)
            {
                return;
            }
            action.Invoke();
        }

    }
}
