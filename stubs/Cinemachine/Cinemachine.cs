// Stand-in for Cinemachine (Cinemachine package, not available here): virtual cameras with priorities; the brain puts its camera on the live one.
using UnityEngine;

namespace Cinemachine
{
    public interface ICinemachineCamera
    {
    }

    public abstract class CinemachineVirtualCameraBase : MonoBehaviour, ICinemachineCamera
    {
        static int s_ActivationCounter;

        [SerializeField] public int m_Priority = 10;
        [System.NonSerialized] internal int m_ActivationId;

        public virtual int Priority
        {
            get => m_Priority;
            set => m_Priority = value;
        }

        protected virtual void OnEnable() => m_ActivationId = ++s_ActivationCounter;
    }

    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase
    {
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

        private void LateUpdate()
        {
            if (ActiveVirtualCamera is CinemachineVirtualCameraBase live && live.transform != transform)
                transform.SetPositionAndRotation(live.transform.position, live.transform.rotation);
        }
    }
}
