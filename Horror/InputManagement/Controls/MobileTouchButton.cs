/*
 * Implements a button that acts only after touchCount pointer-downs within timeDelay seconds of
 * the first one. On the counted touch it either calls Turn on the virtual button (switcher mode)
 * or presses it, and then raises OnTouch. Update runs the timer while taps are being counted and
 * clears the count when the window ends. A pointer up after the counted press resets the count
 * and, outside switcher mode, releases the button.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;


namespace Horror.InputManagement.Controls
{
    [Serializable]
    public class MobileTouchButton : BaseMobileButtonControl
    {
        [Header("Mobile touch settings")]
        [Range(1, 100)]
        [SerializeField] public int touchCount = 1;
        
        [Range(0.0f, 100.0f)]
        [SerializeField] public float timeDelay = 0.5f;
        
        [SerializeField] public bool useSwitcher;
        
        /// <summary>
        /// Taps counted in the current window.
        /// </summary>
        private int m_TouchCounter = 0;
        /// <summary>
        /// True from the first counted tap until the count is reset; the timer runs only while this
        /// is set.
        /// </summary>
        private bool m_Listening = false;
        private float m_TouchTimeCounter;
        /// <summary>
        /// True only after the tap that reached touchCount, so pointer-ups for earlier taps are
        /// ignored.
        /// </summary>
        private bool m_IsPressed;

        [SerializeField] private UnityEvent m_OnTouch = new UnityEvent();
        
        public UnityEvent OnTouch => m_OnTouch;

        private void Update()
        {
            if (m_Listening == false)
                return;
            
            // The window is measured from the first tap: with touchCount 2 and timeDelay 0.5, a
            // second tap at 0.3 s triggers the action, but a second tap at 0.6 s arrives after the
            // reset and counts as 1.
            if (m_TouchTimeCounter >= timeDelay)
            {
                ResetParameters();
            }
            m_TouchTimeCounter += Time.deltaTime;
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            m_Listening = true;
            m_TouchCounter++;
            // With touchCount 1, every pointer down acts at once.
            if (m_TouchCounter >= touchCount)
            {
                m_IsPressed = true; 
                if (useSwitcher)
                {
                    VirtualButton.Turn();
                }
                else
                {
                    base.OnPointerDown(eventData);
                }
                OnTouch.Invoke();
            }
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            var inputModule = eventData.currentInputModule;
            inputModule.IsPointerOverGameObject(eventData.pointerId);

            // A pointer up for a tap that did not reach touchCount keeps the count, so the next
            // tap can complete it.
            if (m_IsPressed == false)
                return;

            m_IsPressed = false;
            ResetParameters();
            
            // In switcher mode, pointer up leaves the button as Turn set it.
            if (useSwitcher == false)
            {
                base.OnPointerUp(eventData);
            }
        }

        private void ResetParameters()
        {
            m_TouchTimeCounter = 0;
            m_TouchCounter = 0;
            m_Listening = false;
        }
    }
}
