// Stand-in for UnityEngine.Animator, RuntimeAnimatorController and AnimationClip (Unity engine, not available here): keeps parameters by name or hash, plays no animation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [SerializeField] private RuntimeAnimatorController m_Controller;
        [SerializeField] private bool m_ApplyRootMotion;
        [NonSerialized] private float m_Speed = 1f;
        private readonly Dictionary<int, float> m_Parameters = new Dictionary<int, float>();

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => m_Controller;
            set => m_Controller = value;
        }

        public bool applyRootMotion
        {
            get => m_ApplyRootMotion;
            set => m_ApplyRootMotion = value;
        }

        public float speed
        {
            get => m_Speed;
            set => m_Speed = value;
        }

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

        public bool GetBool(int id) => Get(id) != 0f;

        public void SetBool(string name, bool value) => m_Parameters[StringToHash(name)] = value ? 1f : 0f;

        public void SetBool(int id, bool value) => m_Parameters[id] = value ? 1f : 0f;

        public float GetFloat(string name) => Get(StringToHash(name));

        public float GetFloat(int id) => Get(id);

        public void SetFloat(string name, float value) => m_Parameters[StringToHash(name)] = value;

        public void SetFloat(int id, float value) => m_Parameters[id] = value;

        public int GetInteger(string name) => (int)Get(StringToHash(name));

        public int GetInteger(int id) => (int)Get(id);

        public void SetInteger(string name, int value) => m_Parameters[StringToHash(name)] = value;

        public void SetInteger(int id, int value) => m_Parameters[id] = value;

        // A trigger stays set until reset (no state machine consumes it here); GetBool reads it.
        public void SetTrigger(string name) => SetBool(name, true);

        public void SetTrigger(int id) => SetBool(id, true);

        public void ResetTrigger(string name) => SetBool(name, false);

        public void ResetTrigger(int id) => SetBool(id, false);
    }

    public class RuntimeAnimatorController : Object
    {
        [SerializeField] private AnimationClip[] m_AnimationClips = new AnimationClip[0];

        protected RuntimeAnimatorController()
        {
        }

        public AnimationClip[] animationClips => m_AnimationClips;
    }

    public class AnimationClip : Object
    {
        [SerializeField] private float m_Length = 1f;
        [SerializeField] private float m_FrameRate = 60f;

        public AnimationClip()
        {
        }

        public float length => m_Length;

        public float frameRate
        {
            get => m_FrameRate;
            set => m_FrameRate = value;
        }
    }
}
