/*
 * Shows a ChargeLockerTimer's progress as an image fill amount. The serialized timer becomes the
 * target in Awake, and each timer tick redraws the fill while the timer is registered. The tick
 * listener is added on register and removed on unregister.
 */
using System;
using Horror.Behaviours;
using Horror.Traits;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Assertions;
using UnityEngine.UI;

namespace Horror.UI
{
	[Serializable]
	public class ChargeLockerUIDrawer : Drawer<ChargeLockerTimer>
	{
		[SerializeField]
		private ChargeLockerTimer timer;

		[SerializeField]
		private Image m_Image;

		protected override void Awake()
		{
			base.Awake();

			SetTarget(timer);
		}



		protected override void RedrawCore()
		{
			if (Target == null)
			{
				return;
			}
			
			m_Image.fillAmount = Target.Progress;
		}

		protected override void OnRegisterTarget(ChargeLockerTimer target)
		{
			base.OnRegisterTarget(target);

			if (target != null)
			{
				target.OnTickEvent.AddListener(OnTimerTick);
			}
		}

		protected override void OnUnregisterTarget(ChargeLockerTimer target)
		{
			base.OnUnregisterTarget(target);

			if (target != null)
			{
				target.OnTickEvent.RemoveListener(OnTimerTick);
			}
		}

		protected virtual void OnTimerTick(ChargeLockerTimer timer)
		{
			Redraw();
		}
	}
}
