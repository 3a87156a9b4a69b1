/*
 * Carries the position where a noise was made; only the constructor sets it.
 */
using UnityEngine;

namespace Rise.Audio.NoiseSystems
{
    public struct NoiseEventData
    {
        public NoiseEventData(Vector3 position)
        {
            Position = position;
        }

        // Where the noise was made.
        public Vector3 Position { get; private set; }
    }
}
