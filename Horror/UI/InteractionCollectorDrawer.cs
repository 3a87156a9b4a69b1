/*
 * Shows a collection counter, as collected over total collectables, for an InteractableCollector.
 * A serialized collector becomes the target in Awake when one is set; otherwise the target has to
 * be set elsewhere. Every collected event redraws the counter while the collector is registered.
 */
using System;
using Horror.Behaviours;
using Horror.Interactions;
using Horror.Traits;
using TMPro;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;
using UnityEngine.UI;
using static Horror.Interactions.InteractableCollector;

namespace Horror.UI
{
	[Serializable]
	public class InteractionCollectorDrawer : Drawer<InteractableCollector>
	{
		[SerializeField]
		private InteractableCollector m_Collector;

		[SerializeField]
		private TMP_Text m_CounterText;



		protected override void Awake()
		{
			base.Awake();

			if (m_Collector != null)
			{
				SetTarget(m_Collector);
			}
		}

		protected override void RedrawCore()
		{
			// For example, 3 collected out of 10 collectables shows 3/10.
			m_CounterText.text = $"{Target.CollectedCount}/{Target.Collectables.Length}";
		}
		protected virtual void OnCollected(CollectableInfo info)
		{
			Redraw();
		}

		protected override void OnRegisterTarget(InteractableCollector target)
		{
			base.OnRegisterTarget(target);

			if (target == null)
			{
				return;
			}

			target.OnCollectedEvent.AddListener(OnCollected);
		}
		protected override void OnUnregisterTarget(InteractableCollector target)
		{
			base.OnUnregisterTarget(target);

			if (target == null)
			{
				return;
			}

			target.OnCollectedEvent.RemoveListener(OnCollected);
		}
	}
}
