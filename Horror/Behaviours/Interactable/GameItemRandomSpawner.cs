/*
 * On Awake spawns the item at one of _locations chosen uniformly at random, and draws the spawner
 * icon at every location.
 */
using UnityEngine;

namespace Horror.Behaviours.Interactable
{
    [SerializeField]
    public class GameItemRandomSpawner : GameItemSpawnerBase
    {
        [SerializeField]
        private Transform[] _locations;

        protected virtual void Awake()
        {
            Spawn();
        }

        protected override void OnDrawEditorIcons()
        {
            foreach (Transform location in _locations)
            {
                DrawEditorIcon(location);
            }
        }

        protected void Spawn()
        {
            // The int overload of Random.Range excludes the upper bound, so the index fits the
            // array.
            Spawn(_locations[Random.Range(0, _locations.Length)]);
        }
    }
}
