/*
 * Scrolls the rect upward by scrollSpeed per second until it has risen by its parent's height plus
 * its own, then raises OnScrollEnded once. Awake pins the pivot to the top and the vertical
 * anchors to the parent's bottom, so at y 0 the content's top sits on the parent's bottom edge. At
 * the limit, the content's bottom has passed the parent's top. Start and every size change
 * recompute the limit, and ResetScroll rewinds to 0 and resumes.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Horror.UI
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    [System.Serializable]
    public class TitlesController : MonoBehaviour
    {
        [SerializeField] public float scrollSpeed;
        [SerializeField] private UnityEvent m_OnScrollEnded;

        /// <summary>
        /// How far y must rise before IsEnded becomes true. It stays zero until
        /// RecalculateDestinations first runs, so until then any y above zero already counts as
        /// ended.
        /// </summary>
        public float ScrollLimitation { get; private set; }
        public UnityEvent OnScrollEnded => m_OnScrollEnded;
        public bool IsEnded => m_RectTransform.anchoredPosition.y > ScrollLimitation;

        private bool m_Animate = true;

        private RectTransform m_Parent;
        private RectTransform m_RectTransform;

        private Vector2 m_Scroll;

        /// <summary>
        /// Lets RecalculateDestinations wait until Awake has cached both transforms it reads.
        /// </summary>
        private bool m_Initialized = false;

        protected virtual void Awake()
        {
            m_Parent = transform.parent as RectTransform;
            m_RectTransform = transform as RectTransform;

            m_RectTransform.pivot = new Vector2(
                m_RectTransform.pivot.x,
                1);

            m_RectTransform.anchorMin = new Vector2(
                m_RectTransform.anchorMin.x,
                0);

            m_RectTransform.anchorMax = new Vector2(
                m_RectTransform.anchorMax.x,
                0);

            m_Initialized = true;
            ResetScroll();
        }

        protected virtual void Start()
        {
            RecalculateDestinations();
            ResetScroll();
        }

        protected virtual void Update()
        {
            if (m_Animate) AnimateScroll();
        }

        protected virtual void OnRectTransformDimensionsChange()
        {
            RecalculateDestinations();
        }

        public void ResetScroll()
        {
            m_Animate = true;
            SetYPosition(0);
        }

        private void AnimateScroll()
        {

            // smoothDeltaTime evens out frame spikes. For example, at scrollSpeed 50 and 0.02
            // seconds per frame, y grows by 1 each frame.
            AddYPosition(scrollSpeed * Time.smoothDeltaTime);
            // Example: a parent 600 high and content 1400 high give a limit of 2000, so at speed
            // 100 the end event comes after about 20 seconds, and only once.
            m_Animate = !IsEnded;

            if (!m_Animate)
            {
                OnScrollEnded.Invoke();
            }
        }

        private void RecalculateDestinations()
        {
            if (!m_Initialized)
                return;

            ScrollLimitation =
                m_Parent.rect.height +
                m_RectTransform.rect.height;

            // Scrolling ended stays ended, so the end event is not raised again.
            m_Animate = !IsEnded;
        }

        private void SetYPosition(float pos)
        {
            // Rewrites the whole anchored position so that x is kept.
            m_Scroll = m_RectTransform.anchoredPosition;
            m_Scroll.y = pos;
            m_RectTransform.anchoredPosition = m_Scroll;
        }

        private void AddYPosition(float value)
        {
            SetYPosition(m_RectTransform.anchoredPosition.y + value);
        }
    }
}
