using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

namespace Horror.Behaviours.Interactable
{
    [CreateAssetMenu(fileName = "GameItems", menuName = "Horror/Resources/Create game items package")]
    public class GameItemResourcePackage : Data.ResourcePackage<GameItemResourcePackage, GameItem>
    {
        public GameItemObject InstantiateGameItem(GameItem element)
        {
            GameItemObject instance = MonoBehaviour.Instantiate(element.Prefab);
            instance.SetItemPointer(element);
            return instance;
        }

        public void DestroyGameItem(GameItemObject obj)
        {
            MonoBehaviour.Destroy(obj.gameObject);
        }

        protected virtual void OnEnable()
        {
#if UNITY_EDITOR
            EditorApplication.update += UpdateConnections;
#endif
        }

        protected virtual void OnDisable()
        {
#if UNITY_EDITOR
            EditorApplication.update -= UpdateConnections;
#endif
        }

        private void UpdateConnections()
        {
            foreach (GameItem element in Elements)
            {
                ConnectItemAndPrefab(element);
            }
        }

        private void ConnectItemAndPrefab(GameItem item)
        {
            if (item == null || item.Prefab == null)
            {
                return;
            }
            
            item.Prefab.SetItemPointer(item);
        }
    }

}
