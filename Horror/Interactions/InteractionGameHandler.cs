/*
 * Moves the actor into and out of an InteractableGame. Entering freezes the actor, stops
 * interaction detection, runs the game's enter side, switches to the game's camera and hides the
 * game UI screen, and exiting undoes each step. An exit can start here, through
 * ExitFromInteraction, or from the game itself when something calls its CallInteractionExit. A
 * listener on the game's exit event and the m_ExitCalledFromInteractable flag make both paths run
 * the game's exit side exactly once.
 */
using System;
using UnityEngine;
using Horror.Actors;
using Horror.Screens;
using Rise.Interactions;

namespace Horror.Interactions
{
	[System.Serializable]
	public class InteractionGameHandler : InteractionHandlerBehaviour<InteractableGame>
	{
		[SerializeField]
		private ActorMotor m_Actor;
		public ActorMotor Actor => m_Actor;

		private InteractableGame m_ActiveInteraction;
		public InteractableGame ActiveInteraction
		{
			get => m_ActiveInteraction;
			private set => m_ActiveInteraction = value;
		}
		
		private GameUIScreenManager m_GameScreen;

		private bool m_ExitCalledFromInteractable;
		
		protected virtual void Start() {
			m_GameScreen = ScreenManager.Instance.Get<GameUIScreenManager>();
		}

		protected override bool Handle(InteractableGame interactable) {
			if (interactable == null || !interactable.CanInteract(Actor)) {
				return false;
			}

			// Any active game is left first, even when the same game is chosen again, so its
			// freeze and camera are undone before the new entry.
			ExitFromInteraction();
			EnterToInteraction(interactable);

			return true;
		}

		public void ExitFromInteraction() {
			if (ActiveInteraction == null) {
				return;
			}

			// The listener comes off before OnExit calls CallInteractionExit; otherwise the exit
			// event would call ExitCalledFromInteractable and run this exit a second time.
			UnregisterInteractionEvents(ActiveInteraction);
			OnExit(ActiveInteraction);
			ActiveInteraction = null;
		}

		protected void EnterToInteraction(InteractableGame game) {
			m_ExitCalledFromInteractable = false;
			ActiveInteraction = game;
			RegisterInteractionEvents(ActiveInteraction);
			OnEnter(ActiveInteraction);
		}

		protected virtual void OnEnter(InteractableGame game) {
			Actor.Freeze();
			Actor.ActorComponents.InteractionDisplayTracker.DisableDetecting();
			game.CallInteractionEnter(this);
			game.EnableCameraOverriding();
			m_GameScreen.Hide();
		}
		
		protected virtual void OnExit(InteractableGame game) {
			Actor.UnFreeze();
			Actor.ActorComponents.InteractionDisplayTracker.EnableDetecting();
			game.DisableCameraOverriding();
			
			// The flag is set only when the exit started from the interactable, whose exit
			// callbacks have then already run.
			if (m_ExitCalledFromInteractable) {
				m_ExitCalledFromInteractable = false;
			}
			else {
				game.CallInteractionExit();
			}
			
			m_GameScreen.Show();
		}

		private void RegisterInteractionEvents(InteractableGame target) {
			if (target == null) {
				return;
			}
			target.OnExitEvent.AddListener(ExitCalledFromInteractable);
		}

		private void ExitCalledFromInteractable() {
			m_ExitCalledFromInteractable = true;
			ExitFromInteraction();
		}
		
		private void UnregisterInteractionEvents(InteractableGame target) {
			if (target == null) {
				return;
			}
			target.OnExitEvent.RemoveListener(ExitCalledFromInteractable);
		}
	}
}
