/*
 * Shows the actor's active backpack item: its icon, its localized name, and the icon it replaced.
 * It also drives an Animator with a Contains flag for whether an item is held and a Changed
 * trigger. Registering a target subscribes to its bag's change event, so every bag change redraws;
 * unregistering removes that listener.
 */
using System;
using Horror.Actors;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;
using UnityEngine.Events;
using Horror.Behaviours.Interactable;
using UnityExtensions.Localization;

namespace Horror.UI
{
	[Serializable]
	[RequireComponent(typeof(Animator))]
	public class ActorBackpackActiveItemDrawer : ActorDrawer
	{
		[Header("UI")]
		[SerializeField] public Image previousItemIcon;
		[SerializeField] public Image currentItemIcon;
		[SerializeField] public LocalizerBehaviour nameLocalizedField;

		private Animator m_Animator;



		public Animator Animator => this.ResolveComponent(ref m_Animator);



		protected override void RedrawCore()
		{
			if (Target == null)
			{
				return;
			}

			var activeItem = Target.ActorComponents.Bag.ActiveItem;
			var activeItemSprite = activeItem?.GameItem?.Icon;

			nameLocalizedField.localizationKey = activeItem?.GameItem?.NameLocalizationKey ?? string.Empty;

			if (!string.IsNullOrEmpty(nameLocalizedField.localizationKey))
				nameLocalizedField.UpdateText();

			// The current icon's sprite is copied into the previous slot before it is overwritten,
			// so this line must stay ahead of the next one for the transition to show the old
			// item.
			SetImageSprite(previousItemIcon, currentItemIcon.sprite);
			SetImageSprite(currentItemIcon, activeItemSprite);

			Animator.SetBool("Contains", activeItem != null);
			Animator.SetTrigger("Changed");
		}



		protected override void OnRegisterTarget(ActorMotor target)
		{
			base.OnRegisterTarget(target);

			if (target == null)
			{
				return;
			}

			target.ActorComponents.Bag.OnChanged.AddListener(OnBagChanged);
		}
		protected override void OnUnregisterTarget(ActorMotor target)
		{
			base.OnUnregisterTarget(target);

			if (target == null)
			{
				return;
			}

			target.ActorComponents.Bag.OnChanged.RemoveListener(OnBagChanged);
		}

		private void OnBagChanged()
		{
			Redraw();
		}
	}
}
