/*
 * Base for one cell of a health display, switched between active and inactive by SetState.
 */
using UnityEngine;

namespace Horror.UI
{
    [System.Serializable]
    public abstract class CellHealthBase : MonoBehaviour
    {
        public abstract void SetState(bool active);
    }

}
