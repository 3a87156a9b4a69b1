/*
 * A GraphicRaycaster whose sortOrderPriority comes from the serialized SortOrder field.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Horror.UI
{
    public class WorldRaycaster : GraphicRaycaster
    {
        [SerializeField]
        private int SortOrder;
    
        public override int sortOrderPriority => SortOrder;
    }
}
