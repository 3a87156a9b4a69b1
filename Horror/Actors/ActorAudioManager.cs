/*
 * Plays randomized footstep sounds for an actor and emits matching noise. Start caches the current
 * pose's footstep settings and subscribes to pose changes, so the cached frequency, volume and
 * noise weight follow the pose. PlayFootstepAudioWithPoseSettings then plays a clip at the pose
 * volume and emits noise scaled by the actor's 2D velocity change.
 */
using Horror.Behaviours;
using Rise.Audio.NoiseSystems;
using UnityEngine;

namespace Horror.Actors
{
    [RequireComponent(typeof(ActorMotor))]
    [System.Serializable]
    public class ActorAudioManager : MonoBehaviour
    {
        private ActorMotor m_Actor;
        public ActorMotor Actor => this.ResolveComponent(ref m_Actor);

        [Header("Footstep settings")]
        [SerializeField]        public NoiseSource   noiseSource;
        [SerializeField]        public AudioSource   footstepAudioSource;
        [SerializeField]        public AudioClip[]   footstepAudioClips;
        [SerializeField]        public bool          autoFootsteps;
        [SerializeField]        public float         footstepSmoothStep   = 0.1f;
        [SerializeField]        public float         footstepPitchMin     = 0.8f;
        [SerializeField]        public float         footstepPitchMax     = 1.1f;

        private float m_FootstepFrequence;
        private float m_TargetAudioVolume;
        private float m_TargetFootstepNoiseWeight;

        /// <summary>
        /// Calling the handler once before subscribing fills the cached settings for the starting
        /// pose, so they are set even if the pose never changes afterwards.
        /// </summary>
        protected virtual void Start()
        {
            // refresh actor pose settings here and connect to the event
            OnActorPoseChanged(Actor.Pose);
            Actor.OnPoseChanged.AddListener(OnActorPoseChanged);
        }

        void PlayFootstepAudioWithPoseSettings()
        {
            PlayFootstepAudio();
            // Set after PlayFootstepAudio, which sets the volume from the velocity.
            footstepAudioSource.volume = m_TargetAudioVolume;
            // Noise is the pose weight times the velocity change; for example, a weight of 0.5 and
            // a value of 2 emit 1.
            noiseSource.Emit(m_TargetFootstepNoiseWeight * Actor.ActorComponents.Movement.GetDeltaVelocity2D());
        }

        void PlayFootstepAudio()
        {
            // setup audio
            AudioClip audioClip = GetRandomFootstepClip();
            footstepAudioSource.pitch = Random.Range(footstepPitchMin, footstepPitchMax);
            footstepAudioSource.clip = audioClip;
            footstepAudioSource.volume = Actor.ActorComponents.Movement.GetDeltaVelocity2D();

            // play audio
            footstepAudioSource.Play();
        }

        AudioClip GetRandomFootstepClip()
        {
            // The integer Random.Range excludes its upper bound, so indices run from 0 to Length
            // minus 1, and an empty clip array throws.
            return footstepAudioClips[Random.Range(0, footstepAudioClips.Length)];
        }

        void OnActorPoseChanged(ActorPose pose)
        {
            var currentPoseSettings = Actor.GetCurrentPoseSettings();

            m_FootstepFrequence = currentPoseSettings.footstepFrequence;
            m_TargetAudioVolume = currentPoseSettings.footstepVolume;
            m_TargetFootstepNoiseWeight = currentPoseSettings.footstepNoiseWeight;
        }
    }
}
