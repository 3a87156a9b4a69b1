/*
 * Derives health ratios from any IHealth's HP and MaxHP; the percentage is computed from the 0 to
 * 1 ratio.
 */
using UnityEngine;

namespace Horror.Traits
{
    public static class HealthExtensions
    {
        #region Getters

        /// <summary>
        /// Casting HP to float first keeps the division fractional.
        /// </summary>
        public static float GetHealthProgress01(this IHealth health)
        {
            // For example, HP 30 of MaxHP 120 gives 0.25.
            return (float)health.HP / health.MaxHP;
        }

        public static int GetHealthProgressPercentages(this IHealth health)
        {
            // For example, 0.255 becomes 26.
            return Mathf.RoundToInt(health.GetHealthProgress01() * 100);
        }

        public static bool IsMaximumHP(this IHealth health)
        {
            // Using >= means HP above MaxHP also counts as full.
            return health.HP >= health.MaxHP;
        }
        #endregion
    }
}
