/*
 * Component on spawned item instances that links back to their GameItem through a non-serialized
 * pointer. The pointer is set once, and RemoveObject destroys the object through the pointer's
 * package.
 */
using System;
using UnityEngine;

namespace Horror.Behaviours.Interactable
{
    [Serializable]
    public class GameItemObject : MonoBehaviour
    {
        [NonSerialized]
        private GameItemPointer m_ItemPointer = null;

        [SerializeField]
        public Sprite icon;

        public GameItemPointer ItemPointer => m_ItemPointer;

        internal void SetItemPointer(GameItem item)
        {            
            // The first call wins, and later calls with any item are ignored.
            if(m_ItemPointer == null)
            {
                m_ItemPointer = new GameItemPointer(item);
            }
        }

        public void RemoveObject()
        {
            ItemPointer.Package.DestroyGameItem(this);
        }
    }
}
