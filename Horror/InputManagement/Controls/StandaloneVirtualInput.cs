/*
 * Maps keyboard keys and mouse motion onto named virtual axes and buttons obtained from
 * InputManager. Awake fills two binding lists and resolves the two rotation axes. The lists bind
 * WASD to the movement axes and left control to a crouch button. Update then walks both lists
 * every frame: held keys write their values to axes, and key presses and releases become button
 * presses and releases. After the lists, it writes the mouse deltas, scaled by the sensitivity, to
 * the rotation axes. Each binding resolves its named input once, when it is built, and keeps that
 * object for later writes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Horror.InputManagement.Controls
{
    [System.Serializable]
    public class StandaloneVirtualInput : MonoBehaviour
    {
        public bool IsActive { get; private set; }

        /// <summary>
        /// Multiplies the raw mouse axis readings before they reach the rotation axes. At the
        /// default of 5, a Mouse X reading of 0.2 becomes 1.0.
        /// </summary>
        [SerializeField] private float _sensetivity = 5.0f;
        [SerializeField] private bool _debugInEditor = true;

        private VirtualAxis _rotationXAxis;
        private VirtualAxis _rotationYAxis;

        /// <summary>
        /// Pairs a key with the name of the virtual input it drives. The subclasses resolve that
        /// named input once, in their constructors.
        /// </summary>
        private abstract class BaseAssociationOptions
        {
            public BaseAssociationOptions(KeyCode key, string name)
            {
                Key = key;
                Name = name;
            }

            public KeyCode Key { get; private set; }
            public string Name { get; private set; }
        }

        private class ButtonAssociationOptions : BaseAssociationOptions
        {
            public ButtonAssociationOptions(KeyCode key, string name)
                : base(key, name)
            {
                Button = InputManager.ResolveButton(name);
            }

            public float Value { get; private set; }
            public VirtualButton Button { get; private set; }

            public void Press()
            {
                Button.Press();
            }

            public void Release()
            {
                Button.Release();
            }
        }

        private class AxisAssociationOptions : BaseAssociationOptions
        {
            /// <summary>
            /// The value is the amount written while the key is held. For example, A writes -1 to
            /// HMovement.
            /// </summary>
            public AxisAssociationOptions(KeyCode key, string name, float value)
                : base(key, name)
            {
                Axis = InputManager.ResolveAxis(name);
                Value = value;
            }

            public float Value { get; private set; }
            public VirtualAxis Axis { get; private set; }

            public void UpdateAxis() 
            {
                Axis.Update(Value);
            }

            /// <summary>
            /// Writes zero through Update, so the axis reads zero after the key is let go.
            /// </summary>
            public void ResetAxis()
            {
                Axis.Update(0.0f);
            }
        }

        /// <summary>
        /// Each instance keeps the bindings its own Awake adds.
        /// </summary>
        private List<AxisAssociationOptions> m_AxisAssociations = new List<AxisAssociationOptions>();
        private List<ButtonAssociationOptions> m_ButtonAssociations = new List<ButtonAssociationOptions>();

        /// <summary>
        /// The bindings are built in Awake, which runs before any Start, so the movement and
        /// rotation axes are resolved before other components resolve them in their Start methods.
        /// </summary>
        protected virtual void Awake()
        {
            IsActive = true;
            Init();
        }

        private void Init()
        {
            // IsActive has just been set to true in Awake, so Init always registers the bindings.
            if (IsActive == false)
                return;

            // Opposite keys write the same axis; in the loop below the later binding wins, so D
            // beats A and S beats W when both are held.
            AssociateAxis(KeyCode.A, "HMovement", -1.0f);
            AssociateAxis(KeyCode.D, "HMovement", 1.0f);
            AssociateAxis(KeyCode.W, "VMovement", 1.0f);
            AssociateAxis(KeyCode.S, "VMovement", -1.0f);
            AssociateButton(KeyCode.LeftControl, "Crouch");

            // The rotation axes are kept outside the binding lists because they take mouse
            // movement, not keys.
            _rotationXAxis = InputManager.ResolveAxis("XRotation");
            _rotationYAxis = InputManager.ResolveAxis("YRotation");

            Cursor.visible = true;
        }

        private void OnEnable()
        {
            if (IsActive == false)
            {
                Destroy(this);
            }
        }

        private void Update()
        {
            if (IsActive == false)
                return;

            foreach (var axisAssociationOption in m_AxisAssociations)
            {
                // A held key writes its value every frame, and the axis is zeroed only on the
                // frame the key is let go.
                if (Input.GetKey(axisAssociationOption.Key))
                {
                    axisAssociationOption.UpdateAxis();
                }
                else if (Input.GetKeyUp(axisAssociationOption.Key))
                {
                    axisAssociationOption.ResetAxis();
                }
            }

            foreach (var buttonAssociationOption in m_ButtonAssociations)
            {
                // Release is checked first, so a key pressed and let go in the same frame is only
                // released.
                if (Input.GetKeyUp(buttonAssociationOption.Key))
                {
                    buttonAssociationOption.Release();
                }
                else if (Input.GetKeyDown(buttonAssociationOption.Key))
                {
                    buttonAssociationOption.Press();
                }
            }

            // These are written every frame, with no key check. Mouse axes report movement since
            // the last frame, so the rotation axes fall back to zero when the mouse stops.
            _rotationXAxis.Update(Input.GetAxis("Mouse X") * _sensetivity);
            _rotationYAxis.Update(Input.GetAxis("Mouse Y") * _sensetivity);
        }

        /// <summary>
        /// Adding the same key twice keeps both bindings, and both run every frame in the order
        /// they were added.
        /// </summary>
        private void AssociateAxis(KeyCode code, string axisName, float value)
        {
            m_AxisAssociations.Add(new AxisAssociationOptions(code, axisName, value));
        }

        private void AssociateButton(KeyCode code, string buttonName)
        {
            m_ButtonAssociations.Add(new ButtonAssociationOptions(code, buttonName));
        }
    }
}
