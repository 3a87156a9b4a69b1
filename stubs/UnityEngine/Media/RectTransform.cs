// Stand-in for UnityEngine.RectTransform and CanvasGroup (Unity engine, not available here): anchors/pivot/size layout over the Transform's local position.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        [SerializeField] private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 m_SizeDelta = new Vector2(100f, 100f);
        [SerializeField] private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        Rect ParentRect => parent is RectTransform p ? p.rect : new Rect(0f, 0f, 0f, 0f);

        // The point in the parent's space that anchoredPosition is measured from.
        Vector2 AnchorReference
        {
            get
            {
                Rect pr = ParentRect;
                return new Vector2(
                    pr.x + Mathf.Lerp(m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x) * pr.width,
                    pr.y + Mathf.Lerp(m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y) * pr.height);
            }
        }

        public Rect rect
        {
            get
            {
                Rect pr = ParentRect;
                Vector2 size = new Vector2(
                    (m_AnchorMax.x - m_AnchorMin.x) * pr.width + m_SizeDelta.x,
                    (m_AnchorMax.y - m_AnchorMin.y) * pr.height + m_SizeDelta.y);
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        public Vector2 anchoredPosition
        {
            get
            {
                Vector3 lp = localPosition;
                Vector2 reference = AnchorReference;
                return new Vector2(lp.x - reference.x, lp.y - reference.y);
            }
            set
            {
                Vector2 reference = AnchorReference;
                localPosition = new Vector3(reference.x + value.x, reference.y + value.y, localPosition.z);
            }
        }

        public Vector2 anchorMin
        {
            get => m_AnchorMin;
            set => Relayout(value, m_AnchorMax, m_SizeDelta, m_Pivot);
        }

        public Vector2 anchorMax
        {
            get => m_AnchorMax;
            set => Relayout(m_AnchorMin, value, m_SizeDelta, m_Pivot);
        }

        public Vector2 sizeDelta
        {
            get => m_SizeDelta;
            set => Relayout(m_AnchorMin, m_AnchorMax, value, m_Pivot);
        }

        public Vector2 pivot
        {
            get => m_Pivot;
            set => Relayout(m_AnchorMin, m_AnchorMax, m_SizeDelta, value);
        }

        // Anchors, size and pivot change while anchoredPosition stays, as Unity keeps it.
        void Relayout(Vector2 min, Vector2 max, Vector2 size, Vector2 pivot)
        {
            Vector2 ap = anchoredPosition;
            Vector2 oldSize = rect.size;
            m_AnchorMin = min;
            m_AnchorMax = max;
            m_SizeDelta = size;
            m_Pivot = pivot;
            anchoredPosition = ap;
            if (rect.size != oldSize)
                DimensionsChanged(this);
        }

        /// <summary>
        /// Unlike Unity, which keeps each child's anchoredPosition when this rect resizes by moving
        /// the child, this only sends the message and leaves every child's localPosition as it was.
        /// So a child's anchoredPosition shifts whenever its anchor reference point moves; for
        /// example, a child anchored at (0,0) under a parent with pivot 0.5 shifts by half the
        /// change in width.
        /// </summary>
        static void DimensionsChanged(Transform t)
        {
            if (!t.gameObject.activeInHierarchy)
                return;
            t.gameObject.SendMessage("OnRectTransformDimensionsChange", SendMessageOptions.DontRequireReceiver);
            foreach (Transform child in t)
            {
                if (child is RectTransform rt && rt.m_AnchorMin != rt.m_AnchorMax)
                    DimensionsChanged(rt);
            }
        }
    }

    [DisallowMultipleComponent]
    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private bool m_BlocksRaycasts = true;
        [SerializeField] private bool m_IgnoreParentGroups;

        public float alpha
        {
            get => m_Alpha;
            set => m_Alpha = Mathf.Clamp01(value);
        }

        // Walks the groups from the object up (stopping after one that ignores its parents), as Unity's UI does.
        internal static bool Allows(GameObject go, bool forRaycast)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                bool stop = false;
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled)
                        continue;
                    if (!(forRaycast ? g.m_BlocksRaycasts : g.m_Interactable))
                        return false;
                    stop |= g.m_IgnoreParentGroups;
                }
                if (stop)
                    return true;
            }
            return true;
        }
    }
}
