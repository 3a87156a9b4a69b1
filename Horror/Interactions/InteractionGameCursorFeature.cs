/*
 * Shows the cursor while the InteractableGame on the same GameObject is active. It subscribes in
 * Awake to that game's enter and exit events and calls GameCommands to enable or disable the
 * cursor. Only one instance is allowed per object, so the listeners are added once.
 */
using System;
using UnityEngine;

namespace Horror.Interactions {
	[Serializable]
	[DisallowMultipleComponent]
	[RequireComponent(typeof(InteractableGame))]
	public class InteractionGameCursorFeature : MonoBehaviour {
		private InteractableGame _game;

		private void Awake() {
			_game = GetComponent<InteractableGame>();

			_game.OnEnterEvent.AddListener(OnEnterToInteraction);
			_game.OnExitEvent.AddListener(OnExitFromInteraction);
		}

		private void OnEnterToInteraction() {
			Debug.Log("Enter to game");
			GameCommands.Instance.EnableCursor();
		}

		private void OnExitFromInteraction() {
			Debug.Log("Exit from game");
			GameCommands.Instance.DisableCursor();
		}
	}
}
