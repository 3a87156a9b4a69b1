/*
 * Supplies the interaction handlers attached to this object, either as an array captured once in
 * Awake or fetched again on every access.
 */
using UnityEngine;

namespace Rise.Interactions {
    [System.Serializable]
    [AddComponentMenu("Rise/Interactions/Create Interaction Handler Provider")]
    [DisallowMultipleComponent]
    public sealed class InteractionHandlerProvider : InteractionHandlerProviderBehaviour {
        public enum UpdateMode {
            Startup,
            Continuous
        }
        
        
        [SerializeField] public UpdateMode updateMode = UpdateMode.Startup;
        /// <summary>
        /// Empty until Awake runs, so Startup mode returns no handlers before then and does not see
        /// handlers added later.
        /// </summary>
        IInteractionHandler[] m_Handlers = new IInteractionHandler[0];

        protected override IInteractionHandler[] Handlers => updateMode == UpdateMode.Continuous ?
            GetHandlersFromComponents() : 
            m_Handlers;

        void Awake() => m_Handlers = GetHandlersFromComponents();

        IInteractionHandler[] GetHandlersFromComponents() => GetComponents<IInteractionHandler>();
    }
}
