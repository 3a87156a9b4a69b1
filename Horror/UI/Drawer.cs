/*
 * Base for UI components that render a target object. SetTarget swaps targets, calling the
 * unregister hook for the old one and the register hook for the new one, then redraws. Subclasses
 * draw in RedrawCore. A redraw requested while the component is inactive is deferred until
 * OnEnable, and after Destroy the drawer ignores new targets.
 */
using UnityEngine;

namespace Horror.UI
{
    [RequireComponent(typeof(RectTransform))]
    [SerializeField]
    public abstract class Drawer<T> : MonoBehaviour
    {
        public T Target { get; protected set; }

        public bool HasTarget => Target != null;

        public bool forceRedrawOnEnable;

        #region Condition
        [HideInInspector]
        private bool m_IsDestroyed = false;

        private bool m_RedrawOnEnableSheduled;
        #endregion

        #region Actions

        public void Redraw()
        {
            if (!this.isActiveAndEnabled)
            {
                // While inactive, the request is remembered so that OnEnable performs it.
                m_RedrawOnEnableSheduled = true;
                return;
            }

            RedrawCore();
        }

        public void RedrawImmediate()
        {
            // Skips the active check and draws even when the component is disabled.
            RedrawCore();
        }

        protected abstract void RedrawCore();
        #endregion

        #region MonoBehaviour

        protected virtual void Awake()
        {

        }

        protected virtual void OnDestroy()
        {
            // Lets subclasses detach from the target when Unity destroys the object.
            OnUnregisterTarget(Target);
        }

        protected virtual void OnEnable()
        {
            if (m_RedrawOnEnableSheduled || forceRedrawOnEnable)
                Redraw();
        }
        #endregion

        #region Public methods

        public void SetTarget(T target)
        {
            // Make sure destroyed object will never
            // initialize it's target

            if (m_IsDestroyed)
                return;

            if (Target != null)
                this.OnUnregisterTarget(Target);

            Target = target;

            // SetTarget redraws just below, so an older deferred request is dropped; if the
            // component is inactive, Redraw sets the flag again.
            this.m_RedrawOnEnableSheduled = false;

            this.OnRegisterTarget(Target);

            this.Redraw();
        }

        public void Destroy()
        {
            if (m_IsDestroyed)
                return;

            this.OnUnregisterTarget(Target);

            Destroy(this.gameObject);

            // Unity destroys the object at the end of the frame, so this flag blocks SetTarget
            // calls made in between.
            m_IsDestroyed = true;
        }

        protected virtual void OnUnregisterTarget(T target) { }

        protected virtual void OnRegisterTarget(T target) { }
        #endregion
    }
}
