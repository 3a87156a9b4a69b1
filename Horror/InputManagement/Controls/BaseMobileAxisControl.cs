/*
 * Serves as the base for on-screen controls that drive a pair of shared virtual axes. Start
 * resolves both axes by name through InputManager, creating them if needed, so every control and
 * reader that uses the same names shares the same axis objects. Subclasses push a 2D value with
 * UpdateAxis and zero it with ResetAxis.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Horror.InputManagement.Controls
{
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(Image))]
    public abstract class BaseMobileAxisControl : MonoBehaviour
    {
        [Header("Action settings")]
        [SerializeField] public string horizontalAxisName;
        [SerializeField] public string verticalAxisName;

        [System.NonSerialized] private Image m_Image;
        public Image Image => gameObject.ResolveComponent(ref m_Image);

        protected VirtualAxis HorizontalParameter { get; private set; }
        protected VirtualAxis VerticalParameter { get; private set; }

        protected virtual void Start()
        {
            HorizontalParameter = InputManager.ResolveAxis(horizontalAxisName);
            VerticalParameter = InputManager.ResolveAxis(verticalAxisName);
        }

        /// <summary>
        /// Requires Start to have run, since both axes are null until then; x goes to the
        /// horizontal axis and y to the vertical one.
        /// </summary>
        protected void UpdateAxis(Vector2 position)
        {
            HorizontalParameter.Update(position.x);
            VerticalParameter.Update(position.y);
        }

        /// <summary>
        /// Sets both axes to zero so a released control leaves no drift behind; before Start there
        /// is nothing to reset.
        /// </summary>
        protected void ResetAxis()
        {
            HorizontalParameter?.Reset();
            VerticalParameter?.Reset();
        }
    }
}
