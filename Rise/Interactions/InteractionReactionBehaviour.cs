/*
 * Base component that, in Awake, subscribes React to the OnInteract event of the IInteractable on
 * the same GameObject. As a result, each interaction with that object calls React with its event
 * data.
 */
using System;
using UnityEngine;

namespace Rise.Interactions
{
    [RequireComponent(typeof(IInteractable))]
    [Serializable]
    public abstract class InteractionReactionBehaviour : MonoBehaviour, IInteractionReaction
    {
        private IInteractable m_Target;

        public IInteractable Target
        {
            get
            {
                // The target is looked up on first access and then cached.
                if (m_Target == null)
                    m_Target = GetComponent<IInteractable>();

                return m_Target;
            }
        }

        /// <summary>
        /// Subclasses that override Awake must call base, or React is never subscribed.
        /// </summary>
        protected virtual void Awake()
        {
            Target.OnInteract.AddListener(React);
        }

        public abstract void React(InteractionEventData eventData);
    }
}
