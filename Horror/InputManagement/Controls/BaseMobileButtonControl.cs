/*
 * Serves as the base for on-screen buttons: pointer down presses and pointer up releases a
 * VirtualButton that Start resolves by name through InputManager. Disabling or destroying the
 * control also releases it, so the button is not left held when the pointer-up never arrives.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using UnityEngine.UI;

namespace Horror.InputManagement.Controls
{
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(Image))]
    public abstract class BaseMobileButtonControl : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
    {
        [Header("Settings")]
        [SerializeField] public string buttonName;

        [System.NonSerialized] private Image m_Image;
        public Image Image => gameObject.ResolveComponent(ref m_Image);

        protected VirtualButton VirtualButton { get; private set; }
        
        protected virtual void Start()
        {
            // Resolved by name, so any other control or reader that uses the same name shares this
            // button.
            VirtualButton = InputManager.ResolveButton(buttonName);
        }

        protected virtual void OnDisable()
        {
            ReleaseButton();
        }

        protected virtual void OnDestroy()
        {
            ReleaseButton();
        }

        protected void PressButton()
        {
            // Requires Start to have run; the button is null before then.
            VirtualButton.Press();
        }

        protected void ReleaseButton()
        {
            // Not resolved yet when the control goes away before its Start.
            VirtualButton?.Release();
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            ReleaseButton();
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            PressButton();
        }
    }
}
