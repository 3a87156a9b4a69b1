/*
 * A TriggerAction that lets only its first event through: the first OnPreTrigger sets the flag,
 * destroys this component and returns true, so that action still runs.
 */
using UnityEngine;

namespace Rise.Triggers
{
    [System.Serializable]
    public class TriggerOnceAction : TriggerAction
    {
        private bool m_IsCalledOnce = false;
        
        protected override bool OnPreTrigger( TriggerEventData eventData )
        {
            if ( m_IsCalledOnce )
                return false;
            else
            {
                m_IsCalledOnce = true;
                // Unity defers Destroy until after the current frame's update, so OnTrigger and
                // OnPostTrigger still run; OnDestroy then removes the listener from the parent
                // trigger.
                Destroy( this );
                return true;
            }
        }
    }
}
