/*
 * Selectable tile that mirrors its Selected/Unselected state into an Animator bool named selected.
 * It lets other code broadcast a touch of this tile through OnTouch. Setting State always updates
 * the animator, and Start writes the current state once.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Horror.Games
{
    [Serializable]
    [RequireComponent(typeof(Animator))]
    public class Tile : MonoBehaviour
    {
        [Serializable]
        public class TouchEvent : UnityEvent<Tile> { }

        private Animator m_Animator;
        [SerializeField] private TouchEvent m_OnTouch = new TouchEvent();
        private TileState m_State = TileState.Unselected;

        public enum TileState
        {
            Selected,
            Unselected
        }

        public TouchEvent OnTouch => this.m_OnTouch;

        public Animator Animator => this.ResolveComponent(ref this.m_Animator);

        public TileState State
        {
            get
            {
                return this.m_State;
            }
            set
            {
                // There is no equality check, so assigning the same state still calls
                // OnStateChanged and rewrites the animator bool.
                this.m_State = value;
                this.OnStateChanged(value);
            }
        }

        protected virtual void Start()
        {
            this.UpdateAnimator();
        }

        public void DispatchTouchEvent()
        {
            // Listeners receive this tile as the argument, so one handler can tell which of
            // several tiles was touched.
            this.OnTouch.Invoke(this);
        }

        protected virtual void OnStateChanged(TileState state)
        {
            this.UpdateAnimator();
        }

        private void UpdateAnimator()
        {
            // The Animator's controller needs a bool parameter named selected for this call to
            // have any effect.
            this.Animator.SetBool("selected", this.State == TileState.Selected);
        }
    }
}
