/*
 * Non-generic serializable UnityEvent subclass carrying InteractionEventData, so the Unity
 * inspector can store its listeners.
 */
using System;
using UnityEngine.Events;

namespace Rise.Interactions
{
    [Serializable]
    public class InteractEvent : UnityEvent<InteractionEventData>
    {
    }
}
