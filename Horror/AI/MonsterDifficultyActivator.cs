/*
 * Copies the monster settings from the current game difficulty into the attached MonsterAI's
 * motor. This runs once on Awake, and Activate is public so it can be run again. If the AI, the
 * difficulty settings or their monster settings are missing, an error is logged and the motor
 * keeps its previous settings.
 */
using Horror.Settings;

using UnityEngine;

namespace Horror.AI
{
    [System.Serializable]
    [RequireComponent(typeof(MonsterAI))]
    public sealed class MonsterDifficultyActivator : MonoBehaviour
    {
        private MonsterAI _ai;

        private void Awake()
        {
            _ai = GetComponent<MonsterAI>();
            Activate();
        }

        public void Activate()
        {
            if (_ai == null)
            {
                Debug.LogError("Ai motor not defined");
                return;
            }
            
            var gameDifficultySettings = GameVars.DifficultySettings;
            if (gameDifficultySettings == null)
            {
                Debug.LogError("Difficulty settings not defined");
                return;
            }
            
            if (gameDifficultySettings.monsterSettings == null)
            {
                Debug.LogError("Monster settings not defined");
                return;
            }

            // SleepTime and ChaseDuration in MonsterAI are read from these settings.
            _ai.Motor.Settings = gameDifficultySettings.monsterSettings;
        }
    }
}
