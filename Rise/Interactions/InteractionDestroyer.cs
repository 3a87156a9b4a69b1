/*
 * Counts reactions, and once the count reaches the threshold it removes this component and
 * destroys its target if the target is a Unity object.
 */
using UnityEngine;

namespace Rise.Interactions {
    /// <summary>
    /// Destroys target after x amount of <c>InteractionEventData</c>
    /// </summary>
    [System.Serializable]
    [AddComponentMenu("Rise/Interactions/Create Interaction Destroyer")]
    public sealed class InteractionDestroyer : InteractionReactionBehaviour {
        /// <summary>
        /// The counter is checked after it is incremented, so the default of 1 destroys on the
        /// first reaction, and so does 0.
        /// </summary>
        [SerializeField] public uint actionsToDestroy = 1;
        private uint m_Counter;

        public void ResetCounter() {
            m_Counter = 0;
        }

        void CheckCompletition() {
            if (m_Counter < actionsToDestroy)
                return;

            DestroyImmediate(this);
            DestroyTarget();
        }

        public override void React(InteractionEventData eventData) {
            m_Counter++;
            CheckCompletition();
        }

        void DestroyTarget() {
            var unityTarget = Target as Object;
            
            if(unityTarget == null) return;

            Destroy(unityTarget);
        }
    }
}
