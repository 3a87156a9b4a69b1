/*
 * Turns dragging into per-frame axis values. OnDrag records the latest pointer position, and
 * Update writes the pixel difference from the previous frame's sample to the axes. Ending the
 * drag, disabling or destroying the pad zeros the axes.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Horror.InputManagement.Controls
{
    [Serializable]
    public class MobileTouchPad : BaseMobileAxisControl,
        IEndDragHandler, IBeginDragHandler, IDragHandler
    {
        private Vector2 m_PreviousPointerPosition;
        private Vector2 m_PointerPosition;
        private Vector2 m_PointerDeltaPosition;
        
        private bool m_IsDragging;

        private void Update()
        {
            if (m_IsDragging == false)
                return;
            
            UpdateDeltaPosition();
            // Values are raw pixel deltas, not normalized; a frame without a new OnDrag gives zero
            // because the previous sample was already set to the current position.
            UpdateAxis(m_PointerDeltaPosition);
        }

        private void OnDisable()
        {
            ResetAxis();
        }

        private void OnDestroy()
        {
            ResetAxis();
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            m_IsDragging = true;
            // Seeds the previous sample with the touch point, so the first delta is measured from
            // where the drag began.
            m_PreviousPointerPosition = eventData.position;
        }
        
        public void OnEndDrag(PointerEventData eventData)
        {
            m_IsDragging = false;
            ResetAxis();
        }

        public void OnDrag(PointerEventData eventData)
        {
            m_PointerPosition = eventData.position;
        }

        private void UpdateDeltaPosition()
        {
            m_PointerDeltaPosition = m_PointerPosition - m_PreviousPointerPosition;
            m_PreviousPointerPosition = m_PointerPosition;
        }
    }
}
