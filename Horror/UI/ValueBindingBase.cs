/*
 * On Start, calls Bind once with the same GameObject's component of type T, then removes itself.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Horror.UI
{
	[Serializable]
	public abstract class ValueBindingBase<T> : MonoBehaviour
		where T : Component
	{
		protected virtual void Start()
		{
			Bind(GetComponent<T>());
			Destroy(this);
		}
		protected abstract void Bind(T component);
	}
}
