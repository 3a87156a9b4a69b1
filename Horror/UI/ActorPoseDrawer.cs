/*
 * Shows an icon for the target actor's current pose, looked up in the pose resource package. It
 * subscribes to the actor's pose-changed event on register and unsubscribes on unregister, so each
 * pose change redraws. The pose argument is ignored, and the pose is read again from the actor.
 */
using System;
using Horror.Actors;
using Horror.Data;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Horror.UI
{
	[Serializable]
	public class ActorPoseDrawer : ActorDrawer
	{
		[Header("UI")]
		[SerializeField] public Image icon;



		protected override void RedrawCore()
		{
			// No target or an unknown pose clears the icon.
			ActorPoseResource activePoseResource = Target == null ? null : ActorPoseResourcePackage.Package.Find(Target.Pose);
			SetImageSprite(icon, activePoseResource == null ? null : activePoseResource.icon);
		}
		protected override void OnRegisterTarget(ActorMotor target)
		{
			base.OnRegisterTarget(target);

			if (target == null)
			{
				return;
			}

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
