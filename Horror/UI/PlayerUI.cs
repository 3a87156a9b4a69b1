/*
 * An actor drawer that draws nothing itself but forwards each target it registers or unregisters
 * to every drawer in its managed list. It skips null entries and itself so it does not call back
 * into its own SetTarget.
 */
using System;
using System.Collections.Generic;
using Horror.Actors;
using UnityEngine;

namespace Horror.UI
{
	[Serializable]
	public class PlayerUI : ActorDrawer
	{
		[SerializeField] protected List<ActorDrawer> ManagedList = new List<ActorDrawer>();



		protected override void RedrawCore()
		{
			
		}

		protected override void OnRegisterTarget(ActorMotor target)
		{
			ApplyTargetForAll(target);

			base.OnRegisterTarget(target);
		}
		protected override void OnUnregisterTarget(ActorMotor target)
		{
			ApplyTargetForAll(target);

			base.OnUnregisterTarget(target);
		}
		protected void ApplyTargetForAll(ActorMotor target)
		{
			foreach(var drawer in ManagedList)
			{
				if(drawer == null || drawer == this)
				{
					continue;
				}

				drawer.SetTarget(target);
			}
		}
	}
}
