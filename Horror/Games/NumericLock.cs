using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;

namespace Horror.Games
{
    [System.Serializable, DisallowMultipleComponent]
    public class NumericLock : MonoBehaviour, ILockable
    {
        [SerializeField] private int m_Password;
        [SerializeField] private UnityEvent m_OnUnlock;
        [SerializeField] private LockChangeEvent _onChanged = null;
        [SerializeField] private PlayableDirector m_UnlockDirector;


        /// <summary>
        /// Starts locked, so the first Unlock raises the change events.
        /// </summary>
        private bool _locked = true;


        /// <summary>Gets or sets the password.</summary>          
        /// <value>The password.</value>
        public int Password { get => m_Password; set => m_Password = value; }

        ///<summary>Event dispatched when the lock is unclocked</summary>
        public UnityEvent OnUnlock { get => m_OnUnlock; }

        /// <summary>
        /// Event dispatched when the lock has changed its lock state
        /// </summary>
        public LockChangeEvent OnChanged => _onChanged;


        /// <summary>Gets or sets a value indicating whether the object is locked.</summary>
        /// <value>true if this object is locked, false if not.</value>
        public bool IsLocked { get => _locked; set { if (_locked == value) { return; } this._locked = value; OnLockChanged(value); } }

        /// <summary>
        /// Unlocks the object.
        /// </summary>
        public void Unlock()
        {
            IsLocked = false;
        }

        /// <summary>
        /// Locks the object.
        /// </summary>
        public void Lock()
        {
            IsLocked = true;
        }

        /// <summary>
        /// Attemps to unlock by password.
        /// </summary>
        /// <param name="password">The password.</param>
        /// <returns>true if it successful, false if it fails.</returns>
        public bool UnlockByPassword(int password)
        {
            // Only unlocks on an exact match; a wrong password has no side effect and returns
            // false.
            var result = password == Password;
            if (result)
            {
                this.Unlock();
            }

            return result;
        }

        /// <summary>
        /// Runs only on a real change, because IsLocked returns early when the value is the same.
        /// </summary>
        protected virtual void OnLockChanged(bool locked)
        {
            OnChanged.Invoke(IsLocked);
            if (!locked)
            {
                OnUnlock.Invoke();
            }

            // The director plays on both lock and unlock, not only when unlocking.
            m_UnlockDirector.Play();
        }
    }

    [System.Serializable]
    public class LockChangeEvent : UnityEvent<bool> { }
}
