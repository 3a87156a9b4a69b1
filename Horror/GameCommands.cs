/*
 * Gives one shared instance for cursor commands. Enabling shows the cursor and frees it, while
 * disabling hides it and locks it to the centre of the view.
 */
using UnityEngine;

namespace Horror
{
    public sealed class GameCommands
    {
        public static GameCommands Instance { get; } = new GameCommands();

        private GameCommands() { }

        public void EnableCursor()
        {
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
        }

        public void DisableCursor()
        {
            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;
        }
    }
}
