// Stand-in for UnityEngine.UI graphics, Canvas and GraphicRaycaster (Unity UI, not available here): state only, no drawing; real rect hit tests.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    [RequireComponent(typeof(RectTransform)), DisallowMultipleComponent]
    public sealed class Canvas : Behaviour
    {
        [SerializeField] private RenderMode m_RenderMode;
        [SerializeField] private Camera m_Camera;
        [SerializeField] private int m_SortingOrder;
        [SerializeField] private float m_ScaleFactor = 1f;

        /// <summary>
        /// The render mode, camera and sorting order can only be set through the serialized fields
        /// here. Unity's Canvas has setters for all three.
        /// </summary>
        public RenderMode renderMode => m_RenderMode;

        public Camera worldCamera => m_Camera;

        public int sortingOrder => m_SortingOrder;

        public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null;

        // A root screen-space canvas covers the screen: its rect is the screen size over the scale factor.
        void Layout()
        {
            if (!isRootCanvas || m_RenderMode == RenderMode.WorldSpace || !(transform is RectTransform rt))
                return;
            var scale = new Vector3(m_ScaleFactor, m_ScaleFactor, m_ScaleFactor);
            var size = new Vector2(Screen.width / m_ScaleFactor, Screen.height / m_ScaleFactor);
            var center = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
            if (rt.localScale != scale)
                rt.localScale = scale;
            if (rt.anchorMin != Vector2.zero || rt.anchorMax != Vector2.zero || rt.pivot != new Vector2(0.5f, 0.5f))
            {
                rt.anchorMin = Vector2.zero;
                rt.anchorMax = Vector2.zero;
                rt.pivot = new Vector2(0.5f, 0.5f);
            }
            if (rt.sizeDelta != size)
                rt.sizeDelta = size;
            // Only an overlay canvas is moved. A camera-space canvas keeps its own position,
            // whereas Unity places it planeDistance in front of its camera.
            if (m_RenderMode == RenderMode.ScreenSpaceOverlay && rt.position != center)
                rt.position = center;
        }

        private void OnEnable() => Layout();

        private void Update() => Layout();
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector3.zero;
            if (cam == null)
            {
                worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
                return true;
            }
            Ray ray = cam.ScreenPointToRay(screenPoint);
            Vector3 normal = rect.rotation * Vector3.back;
            float denom = Vector3.Dot(normal, ray.direction);
            if (Mathf.Abs(denom) < 1e-6f)
                return false;
            float distance = Vector3.Dot(rect.position - ray.origin, normal) / denom;
            if (distance < 0f)
                return false;
            worldPoint = ray.origin + ray.direction * distance;
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out Vector3 world))
                return false;
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    [DisallowMultipleComponent, RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] protected Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;

        public virtual Color color
        {
            get => m_Color;
            set => m_Color = value;
        }

        public virtual bool raycastTarget => m_RaycastTarget;

        public RectTransform rectTransform => transform as RectTransform;

        public Canvas canvas => GetComponentInParent<Canvas>();

        /// <summary>
        /// Only the active state and canvas groups are checked here. Masks and other raycast
        /// filters on the object or its parents are not consulted, unlike Unity's Graphic.Raycast.
        /// </summary>
        public virtual bool Raycast(Vector2 sp, Camera eventCamera) =>
            isActiveAndEnabled && CanvasGroup.Allows(gameObject, true);
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get => m_Sprite;
            set => m_Sprite = value;
        }

        public float fillAmount
        {
            get => m_FillAmount;
            set => m_FillAmount = Mathf.Clamp01(value);
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = "";

        public virtual string text
        {
            get => m_Text;
            set => m_Text = value ?? "";
        }
    }

    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        [SerializeField] private bool m_IgnoreReversedGraphics = true;

        Canvas canvas => GetComponent<Canvas>();

        public override Camera eventCamera
        {
            get
            {
                Canvas c = canvas;
                if (c == null || c.renderMode == RenderMode.ScreenSpaceOverlay || (c.renderMode == RenderMode.ScreenSpaceCamera && c.worldCamera == null))
                    return null;
                return c.worldCamera != null ? c.worldCamera : Camera.main;
            }
        }

        public override int sortOrderPriority
        {
            get
            {
                Canvas c = canvas;
                return c != null && c.renderMode == RenderMode.ScreenSpaceOverlay ? c.sortingOrder : base.sortOrderPriority;
            }
        }

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Canvas c = canvas;
            if (c == null)
                return;
            Camera cam = eventCamera;
            Vector2 pos = eventData.position;
            Vector3 viewDirection = cam != null ? cam.transform.forward : Vector3.forward;
            Graphic[] graphics = c.GetComponentsInChildren<Graphic>();
            int start = resultAppendList.Count;
            for (int i = 0; i < graphics.Length; i++)
            {
                Graphic g = graphics[i];
                RectTransform rt = g.rectTransform;
                if (!g.raycastTarget || rt == null || g.canvas != c || !g.Raycast(pos, cam))
                    continue;
                if (m_IgnoreReversedGraphics && Vector3.Dot(viewDirection, rt.forward) <= 0f)
                    continue;
                if (!RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, pos, cam, out Vector3 world))
                    continue;
                Vector3 local = rt.InverseTransformPoint(world);
                if (!rt.rect.Contains(new Vector2(local.x, local.y)))
                    continue;
                // The depth is the graphic's index in the GetComponentsInChildren order. Results
                // are appended in hierarchy order rather than sorted frontmost first, as Unity's
                // GraphicRaycaster does.
                resultAppendList.Add(new RaycastResult
                {
                    gameObject = g.gameObject,
                    module = this,
                    distance = cam != null ? Vector3.Distance(cam.transform.position, world) : 0f,
                    index = resultAppendList.Count - start,
                    depth = i,
                    sortingOrder = c.sortingOrder
                });
            }
        }
    }
}
