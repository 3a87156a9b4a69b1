/*
 * Tracks interaction displays whose colliders lie inside this object's trigger sphere and on a
 * detection layer. Each display is shown as it is registered and hidden as it is removed. Enabling
 * seeds the list with an overlap query at the collider's radius. Trigger enter and exit messages
 * then keep the list current, and disabling hides the tracked displays and empties the list.
 * EnableDetecting and DisableDetecting drive this cycle through the enabled flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rise.Interactions.Displaying
{
    /// <summary>
    /// Tracker that uses OverlapSphere method to detect interaction displays.
    /// </summary>
    [Serializable]
    [RequireComponent(typeof(SphereCollider))]
    public class InteractionDisplayTracker : MonoBehaviour, IInteractionDisplayTracker
    {
        /// <summary>
        /// Layer mask checked for every candidate collider, in the overlap query and again in both
        /// trigger handlers.
        /// </summary>
        [SerializeField] public LayerMask detectionLayer;

        /// <summary>
        /// Filled once per detecting collider with no duplicate check; Remove takes out only the
        /// first matching entry.
        /// </summary>
        private List<IInteractionDisplay> m_Displays = new List<IInteractionDisplay>();

        public IEnumerable<IInteractionDisplay> DetectedDisplays => m_Displays;

        public SphereCollider Collider { get; private set; }

        #region Functions

        protected virtual void Awake()
        {
            Collider = GetComponent<SphereCollider>();
            Collider.isTrigger = true;
        }

        protected virtual void OnEnable()
        {
            // Set again here so the sphere keeps raising trigger messages if the flag was changed
            // while disabled.
            Collider.isTrigger = true;
            FindDisplaysInside();
        }

        protected virtual void OnDisable()
        {
            // Hides every tracked display and forgets them; a later enable finds those inside again.
            DisableAllDisplays();
            m_Displays.Clear();
        }

        #endregion

        #region Handlers

        private void OnTriggerEnter(Collider other) => TryRegisterDisplayFromCollider(other);

        private void OnTriggerExit(Collider other) => TryUnregisterDisplayFromCollider(other);

        #endregion

        #region Implementation of IInteractionDisplayTracker

        public void EnableDetecting() => enabled = true;

        public void DisableDetecting() => enabled = false;

        #endregion

        #region Validators

        /// <summary>
        /// Example: layer 8 is bit 256; OR-ing it into the mask leaves the mask equal only when bit
        /// 8 is already set.
        /// </summary>
        private bool ValidateLayer(int layer) => detectionLayer == (detectionLayer | (1 << layer));

        private bool ValidateLayer(Collider collider) => ValidateLayer(collider.gameObject.layer);

        #endregion

        #region Core Functions

        private void DisableAllDisplays()
        {
            foreach (IInteractionDisplay display in m_Displays)
            {
                if (display == null)
                    continue;
                display.SetVisibility(false);
            }
        }

        private void FindDisplaysInside()
        {
            Collider[] hitColliders = Physics.OverlapSphere(transform.position, Collider.radius, detectionLayer);
            foreach (Collider hitCollider in hitColliders)
                TryRegisterDisplayFromCollider(hitCollider);
        }

        private void TryRegisterDisplayFromCollider(Collider collider)
        {
            if (!ValidateLayer(collider))
                return;
            IInteractionDisplay display = CastToInteractionDisplay(collider);
            if (display == null)
                return;
            m_Displays.Add(display);
            display.SetVisibility(true);
        }

        private void TryUnregisterDisplayFromCollider(Collider collider)
        {
            if (!ValidateLayer(collider))
                return;
            IInteractionDisplay display = CastToInteractionDisplay(collider);
            if (display == null)
                return;
            m_Displays.Remove(display);
            display.SetVisibility(false);
        }

        private static IInteractionDisplay CastToInteractionDisplay(Component component)
        {
            // Looks only at the collider's own GameObject, so a display on a parent object is not
            // found.
            return component?.GetComponent<IInteractionDisplay>();
        }

        #endregion
    }
}
