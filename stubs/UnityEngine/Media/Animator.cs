// Stand-in for UnityEngine.Animator (Unity engine, not available here): keeps parameters by name or hash, plays no animation.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<int, float> m_Parameters = new Dictionary<int, float>();

        // Unity hashes parameter and state names with CRC-32; the same name always gives the same id.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            return unchecked((int)~crc);
        }

        float Get(int id) => m_Parameters.TryGetValue(id, out float v) ? v : 0f;

        public bool GetBool(string name) => Get(StringToHash(name)) != 0f;

        public void SetBool(string name, bool value) => m_Parameters[StringToHash(name)] = value ? 1f : 0f;

        public void SetFloat(string name, float value) => m_Parameters[StringToHash(name)] = value;

        // A trigger stays set until reset (no state machine consumes it here); GetBool reads it.
        public void SetTrigger(string name) => SetBool(name, true);
    }
}
