/*
 * Turns this object's BoxCollider into a trigger volume that reports colliders entering and
 * leaving it as UnityEvents, and draws the box as gizmos in the editor. Unity's enter and exit
 * callbacks each build a TriggerEventData, holding this trigger, the event kind and the visiting
 * collider, and pass it to TryInvokeTriggerEvent. That method drops visitors whose layer is not in
 * triggerMask. It then fires the specific event and, by default, OnAnyEvent after it, which is the
 * single event that TriggerAction components listen to.
 */
using UnityEngine;

namespace Rise.Triggers
{
    /// <summary>
    /// Class for events related to trigger behaviour.
    /// </summary>
    [System.Serializable]
    public class TriggerEvent : UnityEngine.Events.UnityEvent<TriggerEventData> { }
    
    /// <summary>
    /// Contains data for some trigger event.
    /// </summary>
    public struct TriggerEventData
    {
        public readonly Trigger    Trigger;
        public readonly TriggerEventType EventType;
        public readonly Collider        Visitor;

        public TriggerEventData( Trigger trigger, TriggerEventType eventType, Collider visitor )
        {
            Trigger  = trigger;
            EventType = eventType;
            Visitor   = visitor;
        }
    }
    
    /// <summary>
    /// Full of theme information for trigger gizmos.
    /// </summary>
    public struct TriggerGizmosTheme
    {
        public Color outlineColor;
        public Color faceColor;

        public TriggerGizmosTheme( Color faceColor, Color outlineColor )
        {
            this.faceColor    = faceColor;
            this.outlineColor = outlineColor;
        }
        
        /// <summary>
        /// The selected theme shares the same orange but has higher alpha (face 0.2 against 0.05,
        /// outline 0.55 against 0.25), so a selected trigger stands out from unselected ones.
        /// </summary>
        public static readonly TriggerGizmosTheme DefaultNormalTheme   = new TriggerGizmosTheme(
            new Color( 1, 0.5f, 0.2f, 0.05f ),
            new Color( 1, 0.5f, 0.2f, 0.25f )
        );

        public static readonly TriggerGizmosTheme DefaultSelectedTheme = new TriggerGizmosTheme(
            new Color( 1, 0.5f, 0.2f, 0.2f ),
            new Color( 1, 0.5f, 0.2f, 0.55f )
        );
    }
    
    [System.Serializable]
    [RequireComponent( typeof(BoxCollider) )]
    public class Trigger : MonoBehaviour
    {
        /// <summary>
        /// -1 sets every bit of the mask, so by default a collider on any layer passes the filter
        /// in TryInvokeTriggerEvent.
        /// </summary>
        [SerializeField] public LayerMask triggerMask = -1;

        /// <summary>
        /// These event objects are readonly, so the instances stay fixed for the component's
        /// lifetime and listeners are attached from code, as TriggerAction does with OnAnyEvent.
        /// </summary>
        public readonly TriggerEvent OnEnter    = new TriggerEvent();
        public readonly TriggerEvent OnExit     = new TriggerEvent();
        public readonly TriggerEvent OnAnyEvent = new TriggerEvent();

        private BoxCollider m_TriggerCollider = null;
        
        /// <summary>
        /// Looks up the BoxCollider on first access and caches it; RequireComponent ensures one is
        /// normally present on the same object.
        /// </summary>
        public  BoxCollider TriggerCollider
        {
            get
            {
                if ( m_TriggerCollider == null ) 
                    m_TriggerCollider = GetComponent<BoxCollider>();
                return m_TriggerCollider;
            }
        }

        protected virtual void Awake()
        {
            // Forcing isTrigger makes Unity call OnTriggerEnter/OnTriggerExit for this collider
            // rather than resolving physical collisions.
            TriggerCollider.isTrigger = true;
        }

        protected virtual void OnTriggerEnter( Collider collider ) 
        {
            TryInvokeTriggerEvent( OnEnter, new TriggerEventData(this, TriggerEventType.Enter, collider) );
        }

        protected virtual void OnTriggerExit( Collider collider )  
        {
            TryInvokeTriggerEvent( OnExit, new TriggerEventData(this, TriggerEventType.Exit, collider) );
        }

        protected virtual void OnDrawGizmos()
        {
            DrawGizmosBox( TriggerGizmosTheme.DefaultNormalTheme );
        }

        protected virtual void OnDrawGizmosSelected()
        {
            DrawGizmosBox( TriggerGizmosTheme.DefaultSelectedTheme );
        }
        
        protected void DrawGizmosBox( TriggerGizmosTheme theme )
        {
            DrawGizmosBox( theme.faceColor, theme.outlineColor );
        }
        
        protected void DrawGizmosBox( Color faceColor, Color outlineColor )
        {
            // The cube is drawn at the origin of this matrix, so the collider size is scaled by
            // lossyScale and turned by the object's rotation.
            var cubeMatrix           = Matrix4x4.TRS(transform.position + TriggerCollider.center, transform.rotation, transform.lossyScale);
            // The previous Gizmos.matrix is kept and restored after drawing, so gizmos drawn later
            // in the scene are not affected by this transform.
            var sceneGizmosMatrixBuf = Gizmos.matrix;

            Gizmos.matrix = cubeMatrix;

            // The translucent face is drawn first and the wire outline on top, using the same
            // matrix and the collider's size.
            Gizmos.color = faceColor;
            Gizmos.DrawCube( Vector3.zero, TriggerCollider.size );
            Gizmos.color = outlineColor;
            Gizmos.DrawWireCube( Vector3.zero, TriggerCollider.size );

            Gizmos.matrix = sceneGizmosMatrixBuf;
        }
        
        protected void TryInvokeTriggerEvent( TriggerEvent e, TriggerEventData eventData, bool allowAnyEventDispatching = true )
        {
            // Checks the layer against the mask bit by bit; for example, a visitor on layer 8
            // gives 1 << 8 = 256 and passes only when bit 8 of triggerMask is set.
            var isVisitorValid = eventData.Visitor != null &&
                                 eventData.Visitor.gameObject != null &&
                                 (triggerMask & (1 << eventData.Visitor.gameObject.layer)) != 0;
            if ( !isVisitorValid ) return;

            InvokeTriggerEvent( e, eventData, allowAnyEventDispatching );
        }
        
        protected void InvokeTriggerEvent( TriggerEvent e, TriggerEventData eventData, bool allowAnyEventDispatching = true )
        {
            // The specific event fires before OnAnyEvent; passing false for
            // allowAnyEventDispatching skips OnAnyEvent, so TriggerAction listeners would not hear
            // that event.
            e.Invoke( eventData );
            if ( allowAnyEventDispatching ) OnAnyEvent.Invoke( eventData );
        }
    }
}
