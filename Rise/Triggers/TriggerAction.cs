/*
 * Runs a configurable UnityEvent when the Trigger on the same object reports an enter or exit.
 * Awake subscribes to the parent's OnAnyEvent and OnDestroy unsubscribes. Each event is filtered
 * by the chosen eventType and by the component being active and enabled. If a delay is set, a
 * coroutine counts it down frame by frame before the action runs. Subclasses can gate the action
 * through OnPreTrigger and react after it through OnPostTrigger.
 */
using System.Collections;
using UnityEngine;

namespace Rise.Triggers
{
    public enum TriggerEventType
    {
        Enter,
        Exit
    }
    
    [System.Serializable]
    public class TriggerActionEvent : UnityEngine.Events.UnityEvent<TriggerActionEventData> { }
    
    public struct TriggerActionEventData
    {
        public readonly TriggerAction TriggerAction;
        
        public TriggerActionEventData( TriggerAction triggerAction )
        {
            TriggerAction = triggerAction;
        }
    }

    [System.Serializable]
    [RequireComponent( typeof(Trigger) )]
    public class TriggerAction : MonoBehaviour
    {
        [System.NonSerialized           ]
        [HideInInspector                ]
        private   Trigger m_Trigger;

        public    Trigger ParentTrigger
        {
            get
            {
                if ( m_Trigger == null ) m_Trigger = GetComponent<Trigger>();
                return m_Trigger;
            }
        }
        [SerializeField                 ]
        public    float      delay     = 0;
        [SerializeField                 ]
        private   TriggerActionEvent   m_OnTrigger = new TriggerActionEvent();
        [SerializeField                 ]
        public    TriggerEventType eventType = TriggerEventType.Enter;
        
        public TriggerActionEvent OnTrigger => m_OnTrigger;

        protected virtual void Awake()
        {
            AddTriggerEventListeners();
        }

        protected virtual void OnDestroy()
        {
            RemoveTriggerEventListeners();
        }

        /// <summary>
        /// Returning false cancels both the OnTrigger invocation and OnPostTrigger for this event.
        /// </summary>
        protected virtual bool OnPreTrigger ( TriggerEventData eventData ) { return true; }

        protected virtual void OnPostTrigger( TriggerEventData eventData ) { }

        private void OnParentTriggerCall( TriggerEventData eventData )
        {
            // OnAnyEvent carries both enter and exit events, so each action keeps only the kind
            // selected in eventType.
            if ( !isActiveAndEnabled || eventType != eventData.EventType ) 
                return;

            Trigger( eventData );
        }

        private void Trigger( TriggerEventData triggerEventData )
        {
            if ( !isActiveAndEnabled )
            { 
                Debug.LogWarning( $"{nameof(TriggerAction)} must be active and enabled for triggering." ); 
                return; 
            }

            // With a positive delay the action waits through frames (for example, 0.5 s at 60 fps
            // is about 30 frames); zero or a negative delay runs it in the same call.
            if ( delay > 0)
                StartCoroutine( DelayedTrigger( delay, triggerEventData ) );
            else
                TriggerImmediate( triggerEventData );
        }

        private void TriggerImmediate( TriggerEventData triggerEventData )
        {
            if ( OnPreTrigger( triggerEventData ) )
            {
                TriggerActionEventData eventData = new TriggerActionEventData( this );
            
                OnTrigger.Invoke( eventData );
                OnPostTrigger( triggerEventData );
            }
        }

        private void AddTriggerEventListeners()
        {
            if ( ParentTrigger == null ) return;
            
            ParentTrigger.OnAnyEvent.AddListener( OnParentTriggerCall );
        }

        private void RemoveTriggerEventListeners()
        {
            if ( ParentTrigger == null ) return;
            
            // The same method group is passed as in AddTriggerEventListeners, so the delegate
            // matches and is removed.
            ParentTrigger.OnAnyEvent.RemoveListener( OnParentTriggerCall );
        }

        private IEnumerator DelayedTrigger( float delay, TriggerEventData triggerEventData )
        {
            // The parameter shadows the delay field, so changing the field after the coroutine
            // starts does not affect this wait. With delay 0.1 and frames of 0.04 s, the remaining
            // time goes 0.06, 0.02, -0.02, and the action runs on the frame after the third yield.
            // The coroutine stops if this component is destroyed or its GameObject is deactivated.
            while (delay > 0f) 
            {
                delay -= Time.deltaTime;
                yield return null;
            }
            TriggerImmediate( triggerEventData );
        }
    }
}
