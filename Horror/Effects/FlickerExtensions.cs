/*
 * Gives any IFlicker a new seed drawn from the range 0 to 10.
 */
using UnityEngine;

namespace Horror.Effects
{
    public static class FlickerExtensions
    {
        public static void UpdateSeed(this IFlicker flicker)
        {
            flicker.Seed = Random.Range(0f, 10f);
        }
    }
}
