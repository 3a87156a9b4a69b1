/*
 * Tracks hit points between zero and a serialized maximum. ResetHealth, InflictDamage and
 * AddHealth change HP through a clamping setter and then notify listeners. Notification goes first
 * through the overridable OnHealthUpdate hook and then through the OnUpdate event, labelled by
 * which method was called.
 */
using System;
using UnityEngine;

namespace Horror.Traits
{
    [Serializable]
    public class HealthComponent : MonoBehaviour, IHealth
    {
        #region Fields and properties
        private int m_HP;

        [SerializeField]
        private int m_MaxHP;

        public int HP
        {
            get => m_HP;
            // Example: with MaxHP 3 and HP 2, damage 5 gives -3, which is stored as 0 and makes
            // IsDead true; AddHealth(10) from 2 stores 3.
            private set => m_HP = Mathf.Clamp(value, 0, MaxHP);
        }

        public int MaxHP
        {
            get => m_MaxHP;
            private set => m_MaxHP = Mathf.Clamp(value, 1, int.MaxValue);
        }

        public bool IsDead => HP <= 0;

        /// <summary>
        /// Starts with an empty handler, so invoking it never needs a null check.
        /// </summary>
        public event Action<HealthUpdateInfo> OnUpdate = (_) => { };
        #endregion

        #region Actions

        public void ResetHealth()
        {
            HP = MaxHP;
            DispatchHelathUpdateEvents(GenerateHealthUpdateInfo(HealthUpdateInfo.ChangeType.Increase));
        }

        public void InflictDamage(DamageInfo damageInfo)
        {
            // The event fires even when HP does not change, such as further damage at 0. Negative
            // damage raises HP but is still labelled Decrease.
            HP -= damageInfo.Damage;
            DispatchHelathUpdateEvents(GenerateHealthUpdateInfo(HealthUpdateInfo.ChangeType.Decrease));
        }

        #endregion
        #region MonoBehaviour

        protected virtual void Awake()
        {
            // Sets the field directly, filling health at startup without raising events.
            m_HP = MaxHP;
        }
        #endregion
        #region Event handlers

        protected virtual void OnHealthUpdate(HealthUpdateInfo updateInfo)
        {

        }

        protected void DispatchHelathUpdateEvents(HealthUpdateInfo updateInfo)
        {
            // Subclasses see the update before outside listeners do.
            OnHealthUpdate(updateInfo);

            OnUpdate(updateInfo);
        }
        #endregion

        #region Helpers

        private HealthUpdateInfo GenerateHealthUpdateInfo(HealthUpdateInfo.ChangeType changeType) => new HealthUpdateInfo(this, changeType);

        public void AddHealth(int value)
        {
            HP += value;
            DispatchHelathUpdateEvents(GenerateHealthUpdateInfo(HealthUpdateInfo.ChangeType.Increase));
        }
        #endregion
    }
}
