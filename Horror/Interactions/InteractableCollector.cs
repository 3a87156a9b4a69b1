/*
 * Holds a fixed set of item slots that are filled by handing in matching game items. Collect marks
 * a slot, fires that slot's event and then the collector's event with the slot. Once every slot is
 * filled, IsAllCollected latches true and the all-collected event fires.
 */
using UnityEngine;
using Horror.Behaviours.Interactable;
using Rise.Interactions;
using System.Linq;
using UnityEngine.Events;

namespace Horror.Interactions {
	[System.Serializable]
	public class InteractableCollector : InteractableBehaviour {
		[SerializeField] private CollectableInfo[] m_Collectables;
		public CollectableInfo[] Collectables => m_Collectables;
		
		[SerializeField]
		private UnityEvent m_OnAllCollectedEvent = new UnityEvent();
		public UnityEvent OnAllCollectedEvent => m_OnAllCollectedEvent;
		
		[SerializeField] private CollectedEvent m_OnCollectedEvent = new CollectedEvent();
		public CollectedEvent OnCollectedEvent => m_OnCollectedEvent;
		
		public int CollectedCount => Collectables.Count(c => c.IsCollected);
		
		public bool IsAllCollected { get; private set; }

		/// <summary>
		/// Refuses once everything is collected, or when no slot left uncollected matches the item.
		/// </summary>
		public bool Collect(GameItem item) {
			// The flag is set only by CheckAllCollected, which runs only from here, so the
			// all-collected event fires at most once.
			if (IsAllCollected) {
				return false;
			}

			// Takes the first slot with this item that is not collected yet.
			var slot = Collectables.FirstOrDefault(c => !c.IsCollected && c.item.Element == item);

			// Two slots for the same item are filled one per call, and a third call with that item
			// lands here. With an empty slot array nothing ever matches, so the all-collected
			// event never fires.
			if (slot == null) {
				return false;
			}

			slot.Collect();
			OnCollectedEvent.Invoke(slot);
			CheckAllCollected();
			
			return true;
		}
		
		protected override void HandleInteraction(InteractionEventData eventData) {}

		protected virtual void OnAllCollected() {
			OnAllCollectedEvent.Invoke();
		}

		private void CheckAllCollected() {
			if (Collectables.All(c => c.IsCollected)) {
				IsAllCollected = true;
				OnAllCollected();
			}
		}
		
		[System.Serializable]
		public class CollectableInfo {
			[SerializeField] public GameItemPointer item;
			[SerializeField] public bool IsCollected { get; private set; }
			
			[SerializeField]
			private UnityEvent m_OnCollectedEvent = new UnityEvent();
			public UnityEvent OnCollectedEvent => m_OnCollectedEvent;

			public void Collect() {
				IsCollected = true;
				OnCollectedEvent.Invoke();
			}
		}
		
		[System.Serializable]
		public class CollectedEvent : UnityEvent<CollectableInfo> {}
	}
}
