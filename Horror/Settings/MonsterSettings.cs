/*
 * Asset with tuning values for a monster: movement speeds for chasing, patrolling and scouting,
 * timing for sleep and chase length, and whether chase audio plays. Units are not set here; they
 * depend on the code that reads these values.
 */
using UnityEngine;

namespace Horror.Settings
{
    [CreateAssetMenu(menuName = "Horror/Monsters/Create settings", fileName = "MonsterSettings")]
    public class MonsterSettings : ScriptableObject
    {
        [Header("Movement settings")]
        [SerializeField]
        public float chaseSpeed;

        [SerializeField]
        public float patrolSpeed;

        [SerializeField]
        public float scoutSpeed;

        [Header("AI settings")]
        [SerializeField]
        public float sleepTime;

        [SerializeField]
        public float chaseDuration;

        [Header("Audio")]
        [SerializeField]
        public bool chaseAudioEnabled;
    }
}
