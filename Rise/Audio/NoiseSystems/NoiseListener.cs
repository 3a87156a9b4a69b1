using UnityEngine;
using UnityEngine.Events;

namespace Rise.Audio.NoiseSystems
{
    [System.Serializable]
    public class NoiseListener : MonoBehaviour
    {
        [SerializeField]
        private UnityEvent<NoiseEventData> m_OnNoiseEnter = new UnityEvent<NoiseEventData>();

        // Raised by a NoiseSource whose noise reaches this listener.
        public UnityEvent<NoiseEventData> OnNoiseEnter => m_OnNoiseEnter;
    }
}
