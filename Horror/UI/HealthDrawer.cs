/*
 * Base for drawers of an IHealth. Registering a target subscribes to its OnUpdate event, and
 * unregistering removes that subscription. Every health change and every enable triggers a redraw.
 */
using Horror.Traits;
using Horror.UI;
using UnityEngine;

namespace Horror.UI
{
    [System.Serializable]
    public abstract class HealthDrawer : Drawer<IHealth>
    {
        #region MonoBehaviour

        protected override void OnEnable()
        {
            base.OnEnable();

            // Force redraw
            this.Redraw();
        }
        #endregion

        #region Event handlers
        protected override void OnRegisterTarget(IHealth target)
        {
            base.OnRegisterTarget(target);

            RegisterHealthEventListeners(target);
        }

        protected override void OnUnregisterTarget(IHealth target)
        {
            base.OnUnregisterTarget(target);

            UnregisterHealthEventListeners(target);
        }
        #endregion

        #region Handlers
        protected virtual void RegisterHealthEventListeners(IHealth target)
        {
            // Null targets are allowed, so clearing the target or destroying a drawer that has
            // none does nothing.
            if (target == null)
                return;

            target.OnUpdate += OnHealthChanged;
        }

        protected virtual void UnregisterHealthEventListeners(IHealth target)
        {
            if (target == null)
                return;

            target.OnUpdate -= OnHealthChanged;
        }

        /// <summary>
        /// Goes through Redraw, so a change while hidden is deferred to the next enable rather than
        /// drawn at once.
        /// </summary>
        protected virtual void OnHealthChanged(HealthUpdateInfo info)
        {
            Redraw();
        }
        #endregion
    }

}
