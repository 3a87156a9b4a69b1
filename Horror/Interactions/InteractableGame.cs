/*
 * Describes a mini-game that InteractionGameHandler enters and exits. On enter it stores the
 * calling handler, runs each InteractionGameReaction found on the GameObject in Awake, and fires
 * the enter event. On exit it runs the reactions' exit side, fires the exit event and clears the
 * caller. An optional InteractionItemRequirements component limits entry to an actor holding a
 * given item, and an optional virtual camera can take over the view.
 */
using Horror.Actors;
using Horror.Behaviours.Interactable;
using Rise.Interactions;
using System;
using Cinemachine;
using UnityEngine;
using UnityEngine.Events;

namespace Horror.Interactions {
	[System.Serializable]
	public class InteractableGame : InteractableBehaviour {
		[SerializeField] private CinemachineVirtualCamera m_CameraOverride;
		public CinemachineVirtualCamera CameraOverride => m_CameraOverride;

		[SerializeField] private UnityEvent m_OnEnterEvent = new UnityEvent();
		public UnityEvent OnEnterEvent => m_OnEnterEvent;
		[SerializeField] private UnityEvent m_OnExitEvent = new UnityEvent();
		public UnityEvent OnExitEvent => m_OnExitEvent;
		
		private InteractionItemRequirements m_Requirements;
		private InteractionGameReaction[] m_Reactions;
		
		public InteractionGameHandler Caller { get; private set; }

		public bool CanInteract(ActorMotor actor) {
			if (m_Requirements == null) {
				return true;
			}

			// A missing actor, bag or active item leaves activeItem null, which refuses entry
			// whenever a requirement exists.
			var activeItem = actor?.ActorComponents.Bag?.ActiveItem?.GameItem;

			return activeItem != null && activeItem == m_Requirements.GameItem;
		}

		protected virtual void Awake() {
			try {
				m_Requirements = GetComponent<InteractionItemRequirements>();
			} catch (Exception) {}

			m_Reactions = GetComponents<InteractionGameReaction>();
		}

		public void EnableCameraOverriding() {
			if (CameraOverride == null) {
				return;
			}
			
			CameraOverride.enabled = true;
			// The highest possible priority makes Cinemachine pick this camera over any other live
			// virtual camera.
			CameraOverride.Priority = Int32.MaxValue;
		}
		
		public void DisableCameraOverriding() {
			if (CameraOverride == null) {
				return;
			}
			CameraOverride.enabled = false;
		}

		public virtual void CallInteractionEnter(InteractionGameHandler handler) {
			// Caller is set before the reactions run and cleared only after the exit event, so
			// reactions can reach the handler through InteractionHandler.
			Caller = handler;
			PlayReactions(true);
			OnEnterEvent.Invoke();
		}

		public virtual void CallInteractionExit() {
			PlayReactions(false);
			OnExitEvent.Invoke();
			Caller = null;
		}

		protected override void HandleInteraction(InteractionEventData eventData) {
		}

		private void PlayReactions(bool enter) {
			if (m_Reactions == null || m_Reactions.Length == 0) {
				return;
			}

			foreach (var reaction in m_Reactions) {
				if (enter) {
					reaction.EnterReaction();
				} else {
					reaction.ExitReaction();
				}
			}
		}
	}
}
