/*
 * Scene-wide game-over controller. It registers itself as the static Instance and watches the
 * player's health. When HP drops to zero or below, it enters the game-over state, raises its
 * events and shows the game-over activity. StartGame and ContinueGameWithAdditionalHP restore
 * health and clear the state.
 */
using System;
using Horror.Actors;
using Horror.Activities;
using Horror.Traits;
using UnityEngine;
using UnityEngine.Events;


namespace Horror.Gameplay
{
    [Serializable]
    public sealed class GameplayManager : MonoBehaviour
    {
        [SerializeField] public ActorMotor player;
        [SerializeField] public bool debugMode;
        [SerializeField] public ActivityBase gameoverActivity;


        [SerializeField] private UnityEvent m_OnGameOver = new UnityEvent();


        /// <summary>
        /// Null-conditional access yields null when the player or its components are missing.
        /// </summary>
        public IHealth PlayerHealth => player?.ActorComponents?.Health;



        public UnityEvent OnGameOver => m_OnGameOver;

        public bool IsGameOver { get; private set; }

        public static GameplayManager Instance { get; private set; }


        void Awake()
        {
            // The last GameplayManager to run Awake becomes Instance; the property is not cleared
            // on destroy.
            Instance = this;

            // Requires player to be assigned with a health component; otherwise this subscription
            // throws.
            PlayerHealth.OnUpdate += OnPlayerHealthChanged;
        }

        void OnDestroy()
        {
            if (PlayerHealth != null)
            {
                PlayerHealth.OnUpdate -= OnPlayerHealthChanged;
            }
        }

        public void StartGame()
        {
            PlayerHealth.ResetHealth();
            SetGameOverState(false);
        }

        public void PlayGameOver()
        {
            SetGameOverState(true);
        }

        public void ContinueGameWithAdditionalHP()
        {
            PlayerHealth.AddHealth(1);
            SetGameOverState(false);
        }


        private void SetGameOverState(bool state)
        {
            IsGameOver = state;

            // Only entering the game-over state raises OnGameOver and GameVars.OnGameFailed;
            // clearing the state raises nothing.
            if (IsGameOver)
            {
                OnGameOver.Invoke();
                GameVars.OnGameFailed.Invoke();
            }
        }

        /// <summary>
        /// Dying also shows gameoverActivity, which PlayGameOver does not do.
        /// </summary>
        private void OnPlayerDie()
        {
            SetGameOverState(true);
            gameoverActivity.Show();
        }

        private void OnPlayerHealthChanged(HealthUpdateInfo info)
        {
            // Any health update at or below zero triggers death again, even when the game is
            // already over.
            if (info.Health.HP <= 0)
            {
                OnPlayerDie();
            }
        }


        /// <summary>
        /// When the field is null, fills it with the first active object of type T found in the
        /// scene, then returns it.
        /// </summary>
        private static T ResolveObject<T>(ref T field) where T : UnityEngine.Component
        {
            if (field == null)
            {
                field = UnityEngine.GameObject.FindObjectOfType<T>();
            }

            return field;
        }
    }
}
