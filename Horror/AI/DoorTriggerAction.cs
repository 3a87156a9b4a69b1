/*
 * Opens a door when a collider on one of the chosen layers enters this trigger and closes it when
 * that collider leaves. The collider must also carry a DorrTriggerableArea, and the door that
 * component names is the one acted on. Both trigger events go through DoAction, which applies the
 * layer filter and the component lookup before running the open or close step.
 */
using Rise.Entities;
using UnityEngine;

namespace Horror.AI
{
    [System.Serializable]
    [RequireComponent(typeof(Collider))]
    public sealed class DoorTriggerAction : MonoBehaviour
    {
        [SerializeField]
        public LayerMask targetLayer;

        private void OnTriggerEnter(Collider collder)
        {
            DoAction(collder, (DoorBehaviour door) =>
            {
                if (!door.Opened)
                {
                    door.Open();
                }
            });
        }

        private void OnTriggerExit(Collider collder)
        {
            DoAction(collder, (DoorBehaviour door) =>
            {
                if (door.Opened)
                {
                    door.Close();
                }
            });
        }

        private void DoAction(Collider collider, System.Action<DoorBehaviour> action)
        {
            if (!IsValidLayer(collider.gameObject.layer))
            {
                return;
            }

            if (!TryGetDoor(collider, out var area))
            {
                return;
            }

            action(area.target);
        }

        private bool TryGetDoor(Collider collder, out DorrTriggerableArea area)
        {
            area = collder.GetComponent<DorrTriggerableArea>();
            return area != null;
        }

        private bool IsValidLayer(int layer)
        {
            // The layer index becomes a one-bit mask to test against targetLayer. For example,
            // layer 3 gives 1 << 3 = 8, so the test passes only if bit 8 is set.
            return (targetLayer & (1 << layer)) != 0;
        }
    }
}

namespace Horror.AI
{
    [System.Serializable]
    [RequireComponent(typeof(Collider))]
    public class DorrTriggerableArea : MonoBehaviour
    {
        [SerializeField]
        public DoorBehaviour target;
    }
}
