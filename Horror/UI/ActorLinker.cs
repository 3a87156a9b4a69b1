/*
 * On Start, hands the drawer on the same GameObject its target: the local player's actor when
 * useMine is set, otherwise null, which leaves the drawer without a target.
 */
using System;
using Horror.Actors;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;

namespace Horror.UI
{
	[Serializable]
	[DisallowMultipleComponent]
	[RequireComponent(typeof(Drawer<ActorMotor>))]
	public class ActorLinker : MonoBehaviour
	{
		private Drawer<ActorMotor> m_Target;

		[SerializeField] public bool useMine = true;



		public Drawer<ActorMotor> Target => this.ResolveComponent(gameObject, ref m_Target);



		protected void Start()
		{
			Link();
		}

		private void Link()
		{
			var actorMotor = useMine ? ActorMotor.GetMineActor() : null;
			Target.SetTarget(actorMotor);
		}
	}
}
