/*
 * Mirrors a door's lock state into the display's Animator bool: Start applies the current state
 * and then subscribes to lock changes, and OnDestroy removes that listener.
 */
using Rise.Interactions.Displaying;
using UnityEngine;

namespace Rise.Entities.Interactions.Displays
{
    [System.Serializable]
    public class DoorInteractionDisplay : InteractionDisplay
    {
        public const string DoorLockStateAnimatorParameterKey = "door_lock";

        [SerializeField]
        public DoorBehaviour door;

        public void Start()
        {
            UpdateUI(door.Locked);
            door.OnLockChanged.AddListener(OnDoorLockChanged);
        }

        private void OnDestroy()
        {
            // Without this, the door would keep invoking this display's handler after it is
            // destroyed.
            door.OnLockChanged.RemoveListener(OnDoorLockChanged);
        }

        private void UpdateUI(bool state)
        {
            Animator.SetBool(DoorLockStateAnimatorParameterKey, state);
        }

        private void OnDoorLockChanged(IDoor door)
        {
            UpdateUI(door.Locked);
        }
    }
}
