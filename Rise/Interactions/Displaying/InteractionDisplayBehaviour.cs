using System;
using UnityEngine;

namespace Rise.Interactions.Displaying
{
    /// <summary>
    /// Base class to be used for implementing <see cref="IInteractionDisplay"/>.
    /// </summary>
    [Serializable]
    [DisallowMultipleComponent]
    public abstract class InteractionDisplayBehaviour : MonoBehaviour, IInteractionDisplay
    {
        #region Implementation of IInteractionDisplay

        /// <summary>
        /// IsShown and SetVisibility are left abstract so each display decides how its visibility
        /// is stored and changed.
        /// </summary>
        public abstract bool IsShown { get; }
        public abstract void SetVisibility(bool show);

        #endregion
    }
}
