/*
 * A tutorial screen whose skip action loads the game scene directly.
 */
using System;

namespace Horror.Screens
{
    [Serializable]
    public class TutorialScreen : ScreenActivity
    {
        public void SkipTutorial()
        {
            SceneManager.LoadGameScene();
        }
    }

}
