// Stand-in for UnityEngine.EventSystems (Unity UI, not available here): EventSystem, UIBehaviour, raycasters and a mouse input module.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_Systems = new List<EventSystem>();

        [SerializeField] private GameObject m_FirstSelected;
        [SerializeField] private int m_DragThreshold = 10;
        [NonSerialized] private GameObject m_CurrentSelected;
        [NonSerialized] private bool m_SelectionGuard;

        static EventSystem()
        {
            EngineLoop.OnReset += s_Systems.Clear;
        }

        public static EventSystem current
        {
            get
            {
                s_Systems.RemoveAll(s => s == null);
                return s_Systems.Count > 0 ? s_Systems[0] : null;
            }
        }

        public GameObject currentSelectedGameObject => m_CurrentSelected;

        public int pixelDragThreshold => m_DragThreshold;

        public BaseInputModule currentInputModule
        {
            get
            {
                foreach (BaseInputModule m in GetComponents<BaseInputModule>())
                {
                    if (m.isActiveAndEnabled)
                        return m;
                }
                return null;
            }
        }

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_SelectionGuard)
            {
                Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
                return;
            }
            m_SelectionGuard = true;
            try
            {
                if (selected == m_CurrentSelected)
                    return;
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
                m_CurrentSelected = selected;
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
            }
            finally
            {
                m_SelectionGuard = false;
            }
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (BaseRaycaster raycaster in FindObjectsOfType<BaseRaycaster>())
            {
                if (raycaster.IsActive())
                    raycaster.Raycast(eventData, raycastResults);
            }
            raycastResults.Sort(Compare);
        }

        /// <summary>
        /// Unity's comparer also orders results by event camera depth and by sorting layer before
        /// these keys; this stub skips both.
        /// </summary>
        static int Compare(RaycastResult a, RaycastResult b)
        {
            if (a.module != b.module)
            {
                int c = b.module.sortOrderPriority.CompareTo(a.module.sortOrderPriority);
                if (c == 0)
                    c = b.module.renderOrderPriority.CompareTo(a.module.renderOrderPriority);
                if (c != 0)
                    return c;
            }
            if (a.sortingOrder != b.sortingOrder)
                return b.sortingOrder.CompareTo(a.sortingOrder);
            if (a.depth != b.depth)
                return b.depth.CompareTo(a.depth);
            if (a.distance != b.distance)
                return a.distance.CompareTo(b.distance);
            return a.index.CompareTo(b.index);
        }

        protected override void OnEnable()
        {
            s_Systems.Add(this);
        }

        protected override void OnDisable()
        {
            s_Systems.Remove(this);
        }

        protected override void Start()
        {
            if (m_FirstSelected != null && m_CurrentSelected == null)
                SetSelectedGameObject(m_FirstSelected);
        }

        /// <summary>
        /// Only the first active input module is processed here; Unity also updates every module
        /// each frame and picks the active one through ShouldActivateModule and ActivateModule.
        /// </summary>
        protected virtual void Update()
        {
            if (current == this)
                currentInputModule?.Process();
        }
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
        public abstract Camera eventCamera { get; }

        public virtual int sortOrderPriority => int.MinValue;

        public virtual int renderOrderPriority => int.MinValue;

        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
    }

    public abstract class BaseInputModule : UIBehaviour
    {
        protected readonly List<RaycastResult> m_RaycastResultCache = new List<RaycastResult>();

        protected EventSystem eventSystem => GetComponent<EventSystem>();

        public abstract void Process();

        public virtual bool IsPointerOverGameObject(int pointerId) => false;

        protected static RaycastResult FindFirstRaycast(List<RaycastResult> candidates)
        {
            foreach (RaycastResult r in candidates)
            {
                if (r.gameObject != null)
                    return r;
            }
            return new RaycastResult();
        }

        protected static GameObject FindCommonRoot(GameObject g1, GameObject g2)
        {
            if (g1 == null || g2 == null)
                return null;
            for (Transform t1 = g1.transform; t1 != null; t1 = t1.parent)
            {
                for (Transform t2 = g2.transform; t2 != null; t2 = t2.parent)
                {
                    if (t1 == t2)
                        return t1.gameObject;
                }
            }
            return null;
        }

        protected void HandlePointerExitAndEnter(PointerEventData data, GameObject newEnterTarget)
        {
            if (data.pointerEnter == newEnterTarget)
                return;
            GameObject common = FindCommonRoot(data.pointerEnter, newEnterTarget);
            for (Transform t = data.pointerEnter != null ? data.pointerEnter.transform : null; t != null && t.gameObject != common; t = t.parent)
                ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerExitHandler);
            data.pointerEnter = newEnterTarget;
            for (Transform t = newEnterTarget != null ? newEnterTarget.transform : null; t != null && t.gameObject != common; t = t.parent)
                ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler);
        }
    }

    // Mouse only (left button), driven by UnityEngine.Input: enter/exit, down/up/click, begin/drag/end drag.
    public class StandaloneInputModule : BaseInputModule
    {
        [NonSerialized] private PointerEventData m_Mouse;

        public override bool IsPointerOverGameObject(int pointerId) => m_Mouse != null && m_Mouse.pointerEnter != null;

        public override void Process()
        {
            EventSystem system = eventSystem;
            if (system == null)
                return;
            if (m_Mouse == null)
                m_Mouse = new PointerEventData(system) { position = Input.mousePosition };
            PointerEventData data = m_Mouse;
            Vector2 pos = Input.mousePosition;
            data.delta = pos - data.position;
            data.position = pos;
            data.button = PointerEventData.InputButton.Left;
            system.RaycastAll(data, m_RaycastResultCache);
            data.pointerCurrentRaycast = FindFirstRaycast(m_RaycastResultCache);
            m_RaycastResultCache.Clear();
            GameObject over = data.pointerCurrentRaycast.gameObject;

            if (Input.GetMouseButtonDown(0))
                Press(system, data, over);
            if (Input.GetMouseButtonUp(0))
                Release(data, over);
            HandlePointerExitAndEnter(data, over);
            if (data.pointerDrag != null && Input.GetMouseButton(0))
                Drag(system, data);
        }

        void Press(EventSystem system, PointerEventData data, GameObject over)
        {
            data.eligibleForClick = true;
            data.delta = Vector2.zero;
            data.dragging = false;
            data.useDragThreshold = true;
            data.pressPosition = data.position;
            data.pointerPressRaycast = data.pointerCurrentRaycast;
            if (ExecuteEvents.GetEventHandler<ISelectHandler>(over) != system.currentSelectedGameObject)
                system.SetSelectedGameObject(null, data);
            HandlePointerExitAndEnter(data, over);
            GameObject pressed = ExecuteEvents.ExecuteHierarchy(over, data, ExecuteEvents.pointerDownHandler);
            if (pressed == null)
                pressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
            data.pointerPress = pressed;
            // Unity also sends an initialize-potential-drag event to this object at this point;
            // the stub has no such event.
            data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(over);
        }

        void Release(PointerEventData data, GameObject over)
        {
            ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
            GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
            if (data.pointerPress != null && data.pointerPress == clickHandler && data.eligibleForClick)
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerClickHandler);
            // Unity sends a drop event to the object under the pointer before endDrag; the stub
            // has no drop handler.
            if (data.pointerDrag != null && data.dragging)
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.endDragHandler);
            data.eligibleForClick = false;
            data.pointerPress = null;
            data.dragging = false;
            data.pointerDrag = null;
        }

        void Drag(EventSystem system, PointerEventData data)
        {
            float threshold = system.pixelDragThreshold;
            // Unity leaves drag processing at once when the pointer has not moved this frame, so
            // with useDragThreshold false the drag begins here even on a still frame, where Unity
            // would wait for movement.
            if (!data.dragging && (!data.useDragThreshold || (data.pressPosition - data.position).sqrMagnitude >= threshold * threshold))
            {
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.beginDragHandler);
                data.dragging = true;
            }
            if (!data.dragging || !data.IsPointerMoving())
                return;
            if (data.pointerPress != data.pointerDrag)
            {
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
                data.eligibleForClick = false;
                data.pointerPress = null;
            }
            ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.dragHandler);
        }
    }
}
