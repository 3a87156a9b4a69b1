/*
 * On Start, points the health drawer on the same GameObject at the health component of the local
 * player's actor; that actor must exist by then.
 */
using System;
using Horror.Actors;
using Horror.Traits;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;

namespace Horror.UI
{
	[Serializable]
	[DisallowMultipleComponent]
	[RequireComponent(typeof(Drawer<IHealth>))]
	public class HealthLinker : MonoBehaviour
	{
		private Drawer<IHealth> m_Target;



		public Drawer<IHealth> Target => this.ResolveComponent(gameObject, ref m_Target);



		protected void Start()
		{
			Link();
		}

		private void Link()
		{
			Target.SetTarget(ActorMotor.GetMineActor().ActorComponents.Health);
		}
	}
}
