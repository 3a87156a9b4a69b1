/*
 * Reads three configurable keys each frame and sends them to the player actor or the in-game menu.
 * At start it copies the mouse smoothing settings into the actor's mouse look. Start caches the
 * actor, and Update then uses it without checking it.
 */
using UnityEngine;
using Horror.Actors;
using Horror.Screens;

namespace Horror.InputManagement.Controls
{
    [System.Serializable]
    public class StandaloneInputsHandler : MonoBehaviour
    {
        [SerializeField] public KeyCode pauseMenuKey;
        [SerializeField] public KeyCode dropActiveItemKey;
        [SerializeField] public KeyCode interactKey;
        
        [SerializeField] public bool smoothMouse;
        [SerializeField] public float smoothMouseTime;

        [SerializeField] private ScreenActivity _inGameMenuActivity;

        private ActorMotor _actor;
        
        private void Start()
        {
            // Needs ActorMotor.Instance to exist before this Start runs.
            _actor = ActorMotor.Instance;
            
            _actor.MouseLook.smooth = smoothMouse;
            _actor.MouseLook.smoothTime = smoothMouseTime;
        }

        private void Update()
        {
            // Each key acts only once per press, because GetKeyDown is true only on the frame the
            // key goes down.
            if (Input.GetKeyDown(pauseMenuKey))
                _inGameMenuActivity.Show();

            if (Input.GetKeyDown(dropActiveItemKey))
                _actor.DropActiveItemFromBag();

            if (Input.GetKeyDown(interactKey))
                _actor.InteractFromCenter();
        }
    }
}
