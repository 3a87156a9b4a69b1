/*
 * Holds at most one item at a time. Adding replaces the held item, and AddAndDrop spawns the
 * replaced item's prefab at a point fixed relative to this object. Every add or removal fires
 * OnChanged, and adds also fire OnItemAdded. Pickup or drop clips from the item's audio pattern
 * play when an AudioSource is assigned. Dropping instantiates a GameItemObject through the game
 * item resource package, and TryDropItem turns any failure, such as an empty bag, into a null
 * result.
 */
using Horror.Behaviours.Interactable;
using Horror.Collections.Baggage;
using System;
using UnityEngine;

namespace Horror.Behaviours
{
    [Serializable]
    public class Backpack : MonoBehaviour, IBag<BagItem>
    {
        /// <summary>
        /// Null while the bag is empty; Count is derived from it, so the bag only reports 0 or 1.
        /// </summary>
        public BagItem ActiveItem { get; private set; }

        [SerializeField]
        public Vector3 dropPosition;

        [SerializeField]
        public AudioSource audioSource;

        /// <summary>
        /// dropPosition is in local space, so it follows the backpack's position, rotation and
        /// scale; at unit scale, (0, 0, 1) lands one unit in front of it.
        /// </summary>
        public Vector3 AbsoluteDropPosition => transform.TransformPoint(dropPosition);

        public int Count => ActiveItem == null ? 0 : 1;

        public UnityEngine.Events.UnityEvent OnChanged { get; } = new UnityEngine.Events.UnityEvent();

        public GenericUnityEvent<BagItem> OnItemAdded { get; } = new GenericUnityEvent<BagItem>();

        public GameObject AddAndDrop(BagItem item)
        {
            // Captured before Add overwrites the slot; if the bag was empty this is null, and the
            // caller gets null back instead of a dropped object.
            BagItem droppedItem = ActiveItem;
            Add(item);
            return TryDropItem(droppedItem);
        }

        public GameObject DropActiveItem()
        {
            // The item leaves the bag, with its sound and OnChanged, before spawning, so it is
            // gone even when the drop fails and null is returned.
            BagItem item = ActiveItem;
            RemoveActiveItem();
            return TryDropItem(item);
        }

        public bool Add(BagItem item)
        {
            // Always replaces and always returns true; a null item empties the bag, still fires
            // OnItemAdded with null, and plays no sound.
            ActiveItem = item;
            OnItemAdded.Invoke(ActiveItem);
            OnChanged.Invoke();
            if (ActiveItem != null && ActiveItem.GameItem != null)
            {
                TryPlayRandomAudio(audioSource, ActiveItem.GameItem.PickupAudioClips);
            }
            return true;
        }

        public bool Add(GameItem item) => Add(BagItem.Create(item));

        public bool Remove(int index)
        {
            // The index is ignored because there is only one slot.
            RemoveActiveItem();
            return true;
        }

        public void RemoveActiveItem()
        {
            BagItem item = ActiveItem;
            ActiveItem = null;
            OnChanged.Invoke();
            if (item != null && item.GameItem != null)
            {
                TryPlayRandomAudio(audioSource, item.GameItem.DropAudioClips);
            }
        }

        /// <summary>
        /// Passing null returns true when the bag is empty.
        /// </summary>
        public bool Contains(BagItem item) => item == ActiveItem;

        public bool Contains(GameItem gameItem) => ActiveItem == null ? false : ActiveItem.GameItem == gameItem;

        protected virtual void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.green;
            Gizmos.DrawCube(AbsoluteDropPosition, new Vector3(0.2f, 0.2f, 0.2f));
        }

        private GameObject TryDropItem(BagItem item)
        {
            try
            {
                // A null item or a missing GameItem throws inside DropItem, and the catch below
                // turns it into a null result.
                return DropItem(item);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private GameObject DropItem(BagItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }
            GameItem gameItem = item.GameItem;
            if (gameItem == null)
            {
                throw new NullReferenceException(nameof(gameItem));
            }

            GameItemObject instance = GameItemResourcePackage.Package.InstantiateGameItem(gameItem);
            instance.transform.SetPositionAndRotation(AbsoluteDropPosition, Quaternion.identity);

            return instance.gameObject;
        }

        private void TryPlayRandomAudio(AudioSource audioSource, AudioClip[] clips)
        {
            if(clips == null || clips.Length == 0)
            {
                return;
            }
            // The int overload of Random.Range excludes the upper bound, so the index stays in [0,
            // Length).
            TryPlayAudio(audioSource, clips[UnityEngine.Random.Range(0, clips.Length)]);
        }

        private void TryPlayAudio(AudioSource audioSource, AudioClip clip)
        {
            if (audioSource == null)
            {
                return;
            }
            // Replaces whatever clip the source was playing.
            audioSource.clip = clip;
            audioSource.Play();
        }
    }

    [Serializable]
    public class BagItem : IBagItem
    {
        [SerializeField]
        private GameItemPointer m_ItemPointer;
        /// <summary>
        /// Resolved through the pointer on every access, not stored on the bag item.
        /// </summary>
        public GameItem GameItem => m_ItemPointer.Element;

        /// <summary>
        /// Private so instances come only from Create, which always sets the pointer.
        /// </summary>
        private BagItem() { }

        public static BagItem Create(GameItem gameItem) => new BagItem()
        {
            m_ItemPointer = new GameItemPointer(gameItem)
        };
    }
}
