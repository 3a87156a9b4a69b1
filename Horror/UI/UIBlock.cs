/*
 * While this object is enabled the cursor is visible and Time.timeScale is 0, which pauses
 * time-scaled gameplay. Disabling hides the cursor and sets the scale to 1, whatever the values
 * were before.
 */
using UnityEngine;

namespace Horror.UI
{
    /// Компонент который блокирует управление игроком и позволяет пользоваться курсором при
    /// активации своего <see cref="GameObject"/>
    [System.Serializable]
    public class UIBlock : MonoBehaviour
    {
        public void OnEnable()
        {
            Cursor.visible = true;
            Time.timeScale = 0f;
        }

        public void OnDisable()
        {
            Cursor.visible = false;
            Time.timeScale = 1f;
        }
    }
}
