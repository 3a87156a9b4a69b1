/*
 * Gives the intro scene a public method that loads the menu scene.
 */
using UnityEngine;

namespace Horror.Screens
{
    [System.Serializable]
    public sealed class IntroScreen : MonoBehaviour
    {
        public void LoadMenuScene()
        {
            SceneManager.LoadMenuScene();
        }
    }
}
