/*
 * Health with current and maximum HP, healing, damage, reset, and an update event.
 */
using System;

namespace Horror.Traits
{
    public interface IHealth
    {
        int HP { get; }

        int MaxHP { get; }

        event Action<HealthUpdateInfo> OnUpdate;

        void ResetHealth();

        void AddHealth(int value);

        void InflictDamage(DamageInfo damageInfo);
    }
}
