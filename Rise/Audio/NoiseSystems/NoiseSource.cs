using UnityEngine;

namespace Rise.Audio.NoiseSystems
{
    [System.Serializable]
    public class NoiseSource : MonoBehaviour
    {
        // How far a noise of weight 1 is heard; the range grows with the weight, so a weight of 0.5
        // reaches half as far and a weight of 0 reaches nobody.
        [SerializeField]
        public float range = 10f;

        public void Emit(float weight)
        {
            var eventData = new NoiseEventData(transform.position);
            float hearingRange = range * weight;

            foreach (var listener in FindObjectsOfType<NoiseListener>())
            {
                if (!listener.isActiveAndEnabled)
                {
                    continue;
                }

                if (Vector3.Distance(listener.transform.position, eventData.Position) < hearingRange)
                {
                    listener.OnNoiseEnter.Invoke(eventData);
                }
            }
        }
    }
}
