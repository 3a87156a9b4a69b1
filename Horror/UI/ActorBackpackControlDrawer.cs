/*
 * Backs a drop button for the actor's active backpack item: a click asks the target actor to drop
 * it, and bag changes redraw the button's icon and the Animator's Enabled flag. The bag listener
 * follows the registered target, added on register and removed on unregister.
 */
using System;
using Horror.Actors;
using Horror.Behaviours;
using Horror.Behaviours.Interactable;
using Horror.Interactions;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Horror.UI
{
	[Serializable]
	[RequireComponent(typeof(Animator))]
	public class ActorBackpackControlDrawer : ActorDrawer
	{
		[Header("UI")]
		[SerializeField] public Button button;
		[SerializeField] public Image icon;

		private Animator m_Animator;



		public Animator Animator => this.ResolveComponent(ref m_Animator);



		private void Start()
		{
			button.onClick.AddListener(DropActiveItem);
		}

		public void DropActiveItem()
		{
			if(Target == null)
			{
				return;
			}

			Target.DropActiveItemFromBag();
		}

		protected override void RedrawCore()
		{
			if (Target == null)
			{
				return;
			}

			var activeItem = Target.ActorComponents.Bag.ActiveItem;
			var activeItemSprite = activeItem?.GameItem?.Icon;

			// With no active item the icon keeps its last sprite rather than being cleared; the
			// Enabled flag alone hides or shows the control.
			if(activeItemSprite != null)
			{
				SetImageSprite(this.icon, activeItemSprite);
			}

			Animator.SetBool("Enabled", activeItem != null);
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
