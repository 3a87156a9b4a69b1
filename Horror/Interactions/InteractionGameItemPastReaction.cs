/*
 * A game reaction that, on exit, creates the configured item through its package and places it at
 * drivenTransform, or at this object's own transform when none is assigned; entry does nothing.
 */
using Horror.Behaviours.Interactable;
using UnityEngine;

namespace Horror.Interactions {
	[System.Serializable]
	public class InteractionGameItemPastReaction : InteractionGameReaction {
		[SerializeField] private GameItemPointer m_OutItemPointer;
		public GameItemPointer OutItemPointer => m_OutItemPointer;

		[SerializeField] public Transform drivenTransform;
		
		public override void EnterReaction() {}

		public override void ExitReaction() {
			var go = OutItemPointer.Package.InstantiateGameItem(OutItemPointer.Element);
			var driven = drivenTransform != null ? drivenTransform : transform;
			go.transform.SetPositionAndRotation(driven.position, driven.rotation);
		}
	}
}
