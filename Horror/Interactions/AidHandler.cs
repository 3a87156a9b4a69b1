/*
 * Lets the player use a health pickup. The handler refuses when the pickup is missing or health is
 * already full, and otherwise adds the pickup's value to its HealthComponent.
 */
using Horror.Actors;
using Horror.Ads;
using Horror.Traits;
using Rise.Interactions;
using UnityEngine;

namespace Horror.Interactions {
	[System.Serializable]
	public class InteractableAid : InteractableBehaviour
	{
		[SerializeField]
		public int value;
		[SerializeField]
		public bool destroyInInteract = true;
		
		protected override void HandleInteraction(InteractionEventData eventData)
		{
			if (destroyInInteract)
			{
				Destroy(this.gameObject);
			}
		}
	}
	
	[System.Serializable]
	public class InteractionAidHandler : InteractionHandlerBehaviour<InteractableAid>
	{
		[SerializeField]
		public HealthComponent health;

		protected override bool Handle(InteractableAid interactable) {
			if (interactable == null || health.IsMaximumHP()) {
				return false;
			}

			// With ads enabled the aid is deferred. The pass screen runs the rewarded video, and
			// only a Finished or Skipped result applies the aid and triggers the pickup's own
			// interaction, so Handle returns false at once.
			if (!GameVars.UserAccount.AdsDisabled.Value) {
				var actionPassScreen = Screens.ScreenManager.Instance.Get<Screens.ActionPassScreenManager>();
				actionPassScreen.ShowAndExecuteIfPassed(
					() => AdvertisementManager.ShowVideo("rewardedVideo", result => {
						if (result == AdvertisementShowResult.Finished || result == AdvertisementShowResult.Skipped) {
							ApplyAid(interactable);
							interactable.Interact(CreateInteractionEventData());
						}
					}));

				return false;
			}

			ApplyAid(interactable);

			return true;
		}

		private void ApplyAid(InteractableAid aid) {
			health.AddHealth(aid.value);
		}
	}
}
