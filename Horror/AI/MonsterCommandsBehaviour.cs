/*
 * Finds the first actor that has a MonsterAI and teleports it to the configured walker position;
 * TeleportImmediate also resets its AI to Idle.
 */
using Horror.Actors;

using System.Linq;

using UnityEngine;

namespace Horror.AI
{
    [System.Serializable]
    public class MonsterCommandsBehaviour : MonoBehaviour
    {
        [SerializeField]
        private Transform m_GameplayWalkerTeleportPosition;
        
        public void TeleportToWalkerPosition()
        {
            var monster = Actor.AllActors.FirstOrDefault(a => a.GetComponent<MonsterAI>() != null).GetComponent<MonsterAI>();
            monster.TeleportImmediate(m_GameplayWalkerTeleportPosition.position);
        }
    }
}
