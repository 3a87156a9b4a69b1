/*
 * Asset of per-pose tuning values: actor and camera height, movement speed, footstep volume,
 * frequency and noise weight, and a camera transition curve. It holds no logic and is created from
 * the Horror/Pose settings asset menu.
 */
using UnityEngine;

namespace Horror.Behaviours
{
    [CreateAssetMenu(fileName = "Pose settings", menuName = "Horror/Pose settings")]
    public class PoseSettings : ScriptableObject
    {
        [SerializeField]
        public float actorHeight;
        [SerializeField]
        public float cameraYPosition;
        [SerializeField]
        public float movementSpeed;
        [SerializeField]
        public float footstepVolume;
        [SerializeField]
        public float footstepFrequence;
        [SerializeField]
        public float footstepNoiseWeight;
        [SerializeField]
        public AnimationCurve cameraTransition;
    }
}
