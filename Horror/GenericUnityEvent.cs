/*
 * A serializable UnityEvent that carries one argument of type T.
 */
using System;
using UnityEngine.Events;

namespace Horror
{
    [Serializable]
    public class GenericUnityEvent<T> : UnityEvent<T>
    {
    }
}
