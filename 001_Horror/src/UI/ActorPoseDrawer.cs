using System;
using Horror.Actors;
using Horror.Data;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Horror.UI
{
	/// <summary>
	/// Shows the icon for the target actor's current pose.
	/// </summary>
	[Serializable]
	public class ActorPoseDrawer : ActorDrawer
	{
		[Header("UI")]
		[SerializeField] public Image icon;



		protected override void RedrawCore()
		{
			// Assumes a target is set; no null check before reading Pose. An unknown pose clears
			// the icon.
			ActorPoseResource activePoseResource = ActorPoseResourcePackage.Package.Find(Target.Pose);
			icon.sprite = activePoseResource == null ? null : activePoseResource.icon;
		}
		protected override void OnRegisterTarget(ActorMotor target)
		{
			base.OnRegisterTarget(target);

			if (target == null)
			{
				return;
			}

			// Redraws on each pose change.
			target.OnPoseChanged.AddListener(OnActorPoseChanged);
		}
		protected override void OnUnregisterTarget(ActorMotor target)
		{
			base.OnUnregisterTarget(target);

			if (target == null)
			{
				return;
			}

			target.OnPoseChanged.RemoveListener(OnActorPoseChanged);
		}

		private void OnActorPoseChanged(ActorPose pose)
		{
			Redraw();
		}
	}
}
