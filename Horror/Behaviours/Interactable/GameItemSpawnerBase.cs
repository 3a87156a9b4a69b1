using System;
using UnityEngine;
using Object = UnityEngine.Object;

#if UNITY_EDITOR
using UnityEditor;
#endif

namespace Horror.Behaviours.Interactable
{
    [Serializable]
    public abstract class GameItemSpawnerBase : MonoBehaviour
    {
        [SerializeField]
        private GameItemPointer m_ItemPointer;

        [SerializeField]
        public bool destroyOnSpawn = false;

        public GameItemPointer ItemPointer => m_ItemPointer;

        protected void Spawn(Transform location) => Spawn(location.position, location.rotation);

        protected virtual void Spawn(Vector3 position, Quaternion rotation)
        {
            if (ItemPointer == null)
            {
                Debug.LogError("Item pointer not defined");
                return;
            }
            if (ItemPointer.IsConnected == false)
            {
                Debug.LogError("Item pointeris not connected");
                return;
            }
            GameItemObject instance = ItemPointer.Package.InstantiateGameItem(ItemPointer.Element);
            instance.transform.SetPositionAndRotation(position, rotation);
            instance.transform.SetParent(transform.parent, true);
            OnSpawn(instance);
        }
        protected virtual void OnSpawn(GameItemObject item)
        {
            if (destroyOnSpawn)
            {
                Destroy(gameObject);
            }
        }

        protected void DestroySpawner()
        {
            Destroy(gameObject);
        }

        protected void DrawEditorIcon(Transform transform)
        {
#if UNITY_EDITOR
            Gizmos.DrawIcon(transform.position, "Horror/Editor/item_spawn.png");
#endif
        }
        protected abstract void OnDrawEditorIcons();
    }
}
