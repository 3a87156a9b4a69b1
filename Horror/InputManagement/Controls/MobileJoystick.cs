/*
 * Implements a floating joystick. Pointer down fixes the centre where the touch lands. Each drag
 * clamps the pointer to within radius of that centre and writes the offset divided by radius to
 * the axes, so both components stay within -1 to 1. Pointer up, or disabling mid-drag, zeros the
 * axes and raises OnTouchEnd, and the three events let a drawer follow the touch.
 */
using System;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Horror.InputManagement.Controls
{
    [Serializable]
    public class MobileJoystick : BaseMobileAxisControl,
        IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
        [Header("Joystick settings")]
        [SerializeField] public float radius = 50.0f;
        
        public GenericUnityEvent<Vector2> OnTouchStart { get; } = new GenericUnityEvent<Vector2>();
        public GenericUnityEvent<Vector2> OnTouchUpdate { get; } = new GenericUnityEvent<Vector2>();
        
        public UnityEngine.Events.UnityEvent OnTouchEnd { get; } = new UnityEngine.Events.UnityEvent();

        /// <summary>
        /// Centre of the current touch; every clamp measures from here.
        /// </summary>
        private Vector2 m_StartPosition;
        
        public Vector2 PointerPosition { get; private set; }
        public Vector2 PointerDirection { get; private set; }

        private bool m_IsDragging;

        public void OnDrag(PointerEventData eventData)
        {
            // Drags that did not start with a pointer down on this control are ignored.
            if (m_IsDragging == false)
                return;
            
            UpdateVirtualAxes(eventData.position);
            OnTouchUpdate.Invoke(PointerPosition);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            m_IsDragging = true;

            m_StartPosition = eventData.position;
            // Clamping the start point against itself gives PointerPosition equal to the centre
            // and zero direction, which clears values left from the previous touch.
            ClampPositionToCircle(m_StartPosition);
            OnTouchStart.Invoke(m_StartPosition);
        }

        /// <summary>
        /// A control switched off mid-drag gets no pointer up, so the drag ends here.
        /// </summary>
        private void OnDisable()
        {
            if (m_IsDragging)
                OnPointerUp(null);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            m_IsDragging = false;
            
            ResetAxis();
            OnTouchEnd.Invoke();
        }

        private void UpdateVirtualAxes(Vector2 position)
        {
            ClampPositionToCircle(position);
            UpdateAxis(PointerDirection);
        }

        private void ClampPositionToCircle(Vector2 position)
        {
            // The vector points from the pointer back to the centre; a zero vector normalizes to
            // zero, so a touch at the centre gives no NaN.
            var vector = m_StartPosition - position;
            var magnitude = vector.magnitude;
            var unitVector = vector.normalized;
            
            // With radius 50, centre (100,100) and pointer (200,100), the vector is (-100,0) with
            // length 100, so the pointer is clamped to (150,100) and the direction becomes (1,0).
            PointerPosition = magnitude > radius ? m_StartPosition - unitVector * radius : position;
            PointerDirection =  -(m_StartPosition - PointerPosition) / radius;
        }
    }
}
