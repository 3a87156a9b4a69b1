/*
 * Serves as the player's input handler. It reads the movement axes, the look axes and crouch from
 * the shared virtual input by plain string names. It also turns a short left-mouse click into an
 * interact press and release, which InteractRequest reports through IsUp. The global
 * PlayerInputActive flag is mirrored into IsInputActive, and the click handling stops while input
 * is inactive.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Horror.InputManagement
{
    [System.Serializable]
    public class PlayerInput : BaseInputHandler
    {
        private Vector3 m_PreviousMousePosition;
        private float m_MaxDragThreshold;
        private float m_InteractionHoldTime;

        [SerializeField] public float mouseDragThreshold = 10.0f;
        
        /// <summary>
        /// A private button created here, not resolved through InputManager, so only this class
        /// drives and reads it.
        /// </summary>
        private VirtualButton m_InteractButton = new VirtualButton("Interact");

        public IVirtualInput Input => InputManager.Input;

        /// <summary>
        /// The names have no "in_" prefix, so they match only axes registered under these exact
        /// strings, not ones registered from an enum.
        /// </summary>
        public override Vector2 Axis => new Vector2(Input.GetAxis("HMovement"), Input.GetAxis("VMovement"));
        public Vector2 MouseAxis => new Vector2(Input.GetAxis("XRotation"), Input.GetAxis("YRotation"));
        public bool IsMouseAxisTriggered => MouseAxis.magnitude != 0;
        public bool CrouchState => Input.GetButton("Crouch");
        public bool InteractRequest => m_InteractButton.IsUp;
        private float MousePositionDelta => (UnityEngine.Input.mousePosition - m_PreviousMousePosition).magnitude;
        /// <summary>
        /// With no selected UI object, interaction is allowed; otherwise the selected object's
        /// layer bit is compared with the Ignore Raycast mask, and only that layer allows it.
        /// </summary>
        private bool CanInteract => EventSystem.current.currentSelectedGameObject != null ?
            ((1 << EventSystem.current.currentSelectedGameObject.layer) != Physics.IgnoreRaycastLayer) : true;

        public void SetCrouch(bool state) => Input.SetButton("Crouch", state);

        private void Awake()
        {
            // The threshold is the larger of 1% of the screen diagonal and mouseDragThreshold:
            // 1920 by 1080 gives about 22.0 pixels, which wins over 10.
            m_MaxDragThreshold = Mathf.Max(Mathf.Sqrt(Screen.width * Screen.width +
                    Screen.height * Screen.height) * 0.01f, mouseDragThreshold);

            // Removed again in OnDestroy, so the global flag does not keep calling a destroyed
            // handler.
            GameVars.PlayerInputActive.OnValueChange.AddListener(OnGlobalPlayerInputActiveChanged);
        }

        private void OnDestroy()
        {
            GameVars.PlayerInputActive.OnValueChange.RemoveListener(OnGlobalPlayerInputActiveChanged);
        }

        private void Update()
        {
            if (IsInputActive == false)
                return;
            
            if (UnityEngine.Input.GetKeyDown(KeyCode.Mouse0))
            {
                if (CanInteract)
                {
                    m_InteractionHoldTime = 0.0f;
                    m_PreviousMousePosition = UnityEngine.Input.mousePosition;
                    m_InteractButton.Press();
                }
                else
                {
                    // A blocked press must not be released with the previous press's start and time.
                    m_InteractionHoldTime = float.PositiveInfinity;
                }
            }
            else if (UnityEngine.Input.GetKey(KeyCode.Mouse0))
            {
                // Unscaled time keeps the 0.5 s hold limit in real seconds when time scale is
                // slowed or zero.
                m_InteractionHoldTime += Time.unscaledDeltaTime;
            }
            else if (UnityEngine.Input.GetKeyUp(KeyCode.Mouse0) && 
                MousePositionDelta <= m_MaxDragThreshold && m_InteractionHoldTime <= 0.5f)
            {
                // Release is sent only for a click that moved at most the threshold and was held
                // at most 0.5 s; a drag or a long hold sends no release.
                m_InteractButton.Release();
            }
        }

        private void OnGlobalPlayerInputActiveChanged(bool status)
        {
            // Goes through the property, so ActiveChanged fires as well.
            IsInputActive = status;
        }
    }
}
