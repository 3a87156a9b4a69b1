// Stand-in for Cinemachine (Cinemachine package, not available here): virtual cameras with priorities; the brain puts its camera on the live one.
using UnityEngine;

namespace Cinemachine
{
    public interface ICinemachineCamera
    {
        string Name { get; }
        int Priority { get; set; }
        GameObject VirtualCameraGameObject { get; }
        bool IsValid { get; }
    }

    public abstract class CinemachineVirtualCameraBase : MonoBehaviour, ICinemachineCamera
    {
        static int s_ActivationCounter;

        [SerializeField] public int m_Priority = 10;
        [System.NonSerialized] internal int m_ActivationId;

        public string Name => name;

        public virtual int Priority
        {
            get => m_Priority;
            set => m_Priority = value;
        }

        public GameObject VirtualCameraGameObject => this == null ? null : gameObject;

        public bool IsValid => this != null;

        public abstract Transform LookAt { get; set; }

        public abstract Transform Follow { get; set; }

        protected virtual void OnEnable() => m_ActivationId = ++s_ActivationCounter;

        public void MoveToTopOfPrioritySubqueue() => m_ActivationId = ++s_ActivationCounter;
    }

    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase
    {
        [SerializeField] public Transform m_LookAt;
        [SerializeField] public Transform m_Follow;

        public override Transform LookAt
        {
            get => m_LookAt;
            set => m_LookAt = value;
        }

        public override Transform Follow
        {
            get => m_Follow;
            set => m_Follow = value;
        }
    }

    // The live camera is the enabled one with the highest priority (ties: the most recently enabled);
    // each LateUpdate the brain's own transform takes its position and rotation.
    [DisallowMultipleComponent]
    public class CinemachineBrain : MonoBehaviour
    {
        public ICinemachineCamera ActiveVirtualCamera
        {
            get
            {
                CinemachineVirtualCameraBase best = null;
                foreach (CinemachineVirtualCameraBase vcam in FindObjectsOfType<CinemachineVirtualCameraBase>())
                {
                    if (!vcam.isActiveAndEnabled)
                        continue;
                    if (best == null || vcam.Priority > best.Priority || (vcam.Priority == best.Priority && vcam.m_ActivationId > best.m_ActivationId))
                        best = vcam;
                }
                return best;
            }
        }

        public bool IsLive(ICinemachineCamera vcam) => vcam != null && vcam == ActiveVirtualCamera;

        private void LateUpdate()
        {
            if (ActiveVirtualCamera is CinemachineVirtualCameraBase live && live.transform != transform)
                transform.SetPositionAndRotation(live.transform.position, live.transform.rotation);
        }
    }
}
