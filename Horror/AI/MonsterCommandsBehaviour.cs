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
            // Takes the first actor that has a MonsterAI; if none exists, the second GetComponent
            // call throws.
            var loadingMonster = Actor.AllActors.FirstOrDefault(a => a.GetComponent<MonsterAI>() != null).GetComponent<MonsterAI>();
            loadingMonster.TeleportImmediate(m_GameplayWalkerTeleportPosition.position);
        }
    }
}
