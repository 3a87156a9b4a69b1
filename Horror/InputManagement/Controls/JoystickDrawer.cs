/*
 * Draws a floating joystick from a MobileJoystick's events. The frame is hidden in Awake and
 * shown, sized and centred at the touch point when a touch starts. The pointer graphic follows the
 * clamped pointer position. Touch end only clears the animator's Visible flag, so the frame object
 * stays active after the first touch.
 */
using UnityEngine;

namespace Horror.InputManagement.Controls
{
    [RequireComponent(typeof(RectTransform))]
    public class JoystickDrawer : MonoBehaviour
    {
        [SerializeField] public MobileJoystick joystick;
        [SerializeField] public RectTransform frame;
        [SerializeField] public RectTransform pointer;

        [SerializeField] public Animator animator;
        [SerializeField] public bool useAnimator = false;

        private void Awake()
        {
            SetJoystickActiveState(false);
            InitializeJoystickEventListeners();
        }

        private void InitializeJoystickEventListeners()
        {
            // Without a joystick no listeners are added, and the frame stays hidden.
            if (joystick == null)
            {
                Debug.LogWarning("Joystic drawer was not initializaed. Mobile joystic not defined.");
                return;
            }
            
            joystick.OnTouchStart.AddListener(OnJoystickTouchStart);
            joystick.OnTouchEnd.AddListener(OnJoystickTouchEnd);
            joystick.OnTouchUpdate.AddListener(OnJoystickTouchUpdate);
        }

        private void OnJoystickTouchStart(Vector2 position)
        {
            // The size is four radii, which is twice the joystick's diameter: radius 50 gives a
            // 200 by 200 frame.
            frame.sizeDelta = Vector2.one * joystick.radius * 4.0f;
            // Uses the screen position passed in from the pointer event.
            frame.position = position;
            
            SetJoystickActiveState(true);
            SetAnimatorVisibilityState(true);
        }

        private void OnJoystickTouchEnd()
        {
            SetAnimatorVisibilityState(false);
        }

        private void OnJoystickTouchUpdate(Vector2 position)
        {
            // The position is already clamped to the joystick radius by MobileJoystick.
            pointer.position = position;
        }

        private void SetJoystickActiveState(bool visible)
        {
            frame.gameObject.SetActive(visible);
        }

        private void SetAnimatorVisibilityState(bool visible)
        {
            // Without the animator, visibility depends only on the frame's SetActive state.
            if (useAnimator == false)
                return;
            animator.SetBool("Visible", visible);
        }
    }
}
