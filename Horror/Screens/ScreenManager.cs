/*
 * Keeps the scene's screens and lets callers fetch one by type through the static Instance, which
 * the most recently awakened manager sets.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Horror.Screens
{
    [Serializable]
    public sealed class ScreenManager : MonoBehaviour
    {
        #region Fields and properties

        [SerializeField]
        private ScreenActivity[] m_Screens;

        public static ScreenManager Instance { get; private set; }

        #endregion

        #region MonoBehaviour

        private void Awake()
        {
            Instance = this;
        }

        #endregion

        #region Actions

        public T Get<T>() where T : ScreenActivity
        {
            var type = typeof(T);

            // Matches the runtime type or any subtype, taking the first in array order, and
            // returns null when nothing matches. Asking for ScreenActivity itself returns the
            // first entry.
            return m_Screens.FirstOrDefault(screen => type.IsAssignableFrom(screen.GetType())) as T;
        }
        #endregion
    }

}
