/*
 * Shared settings asset for LensFlareFlicker: two curves sampled over each cycle, the cycle length
 * in seconds and the per-frame easing factor.
 */
using UnityEngine;


namespace Horror.Effects
{
    [CreateAssetMenu(fileName = "Lens flare flicker settings", menuName = "Effects/Flicker/Lens flare flicker settings")]
    public class LensFlareFlickerTemplate : ScriptableObject
    {
        [SerializeField] public AnimationCurve brightnessCurve;
        [SerializeField] public AnimationCurve transparentCurve;
        [SerializeField, Range(0.001f, 100)] public float speed = 0.5f;
        [SerializeField, Range(0.001f, 100)] public float smoothStep = 0.5f;
    }
}
