/*
 * Shows and hides the in-game HUD screen. The object is activated before the base show logic runs
 * and deactivated only after the base hide logic. The mouse cursor is hidden whenever the HUD
 * appears.
 */
using Horror.Activities;
using System;
using UnityEngine;

namespace Horror.Screens
{
    [Serializable]
    public class GameUIScreenManager : ScreenActivity
    {
        #region Activitues

        public override void Show()
        {
            gameObject.SetActive(true);

            base.Show();

            Cursor.visible = false;
        }

        public override void Hide()
        {
            base.Hide();

            gameObject.SetActive(false);
        }

        #endregion
    }
}
