/*
 * Spawns the item once on Awake at this object's own position and rotation, and draws the spawner
 * icon there.
 */
using UnityEngine;

namespace Horror.Behaviours.Interactable
{
    [SerializeField]
    public class GameItemSpawner : GameItemSpawnerBase
    {
        protected virtual void Awake()
        {
            Spawn(transform);
        }

        protected override void OnDrawEditorIcons()
        {
            DrawEditorIcon(transform);
        }
    }
}
