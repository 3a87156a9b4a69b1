/*
 * Pausing confirmation screen. ShowAndExecuteIfPassed stores an action and shows the screen with
 * time frozen. Pass runs the stored action if there is one, and Cancel discards it; both hide the
 * screen and set the time scale back to 1.
 */
using System;
using UnityEngine;

namespace Horror.Screens
{
    [System.Serializable]
    public class ActionPassScreenManager : ScreenActivity
    {
        private Action m_PassAction;

        public override void Hide()
        {
            base.Hide();
            Time.timeScale = 1f;
        }

        public override void Show()
        {
            base.Show();
            Time.timeScale = 0f;
        }

        public void Cancel()
        {
            m_PassAction = null;
            Hide();
        }

        public void Pass()
        {
            // Pass does not clear the action, so a later Pass with no new request runs it again.
            m_PassAction?.Invoke();
            Hide();
        }

        public void ShowAndExecuteIfPassed(Action action)
        {
            m_PassAction = action;
            Show();
        }
    }
}
