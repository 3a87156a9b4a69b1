/*
 * Static scene-loading entry points. Each one loads a named scene and switches the AudioManager to
 * menu or game mode. Most go through LoadSceneWithLoadingScreen, which shows the loading screen,
 * feeds it the async load progress and hides it when loading completes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using Horror.Screens;
using Horror.Audio;

namespace Horror
{
    public class SceneManager
    {
        private SceneManager() { }

        public static void LoadTutorialScene()
        {
            LoadSceneWithLoadingScreen("scn_Tutorial");
            AudioManager.Instance.SelectMode(AudioMode.Menu);
        }
        
        public static void LoadMenuScene()
        {
            LoadSceneWithLoadingScreen("scn_Menu");
            AudioManager.Instance.SelectMode(AudioMode.Menu);
        }

        public static void LoadGameScene()
        {
            LoadSceneWithLoadingScreen("scn_House");
            AudioManager.Instance.SelectMode(AudioMode.Game);
        }
        
        public static void LoadGameEndScene()
        {
            // The event is raised before the load starts, so finish listeners such as achievements
            // run first; this scene loads without the loading screen.
            GameVars.OnGameFinished.Invoke();
            UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("scn_GameEnded");
            AudioManager.Instance.SelectMode(AudioMode.Menu);
        }
    
        public static void LoadGameOrTutorial()
        {
            if (!GameVars.UserAccount.TutorialViewed.Value)
            {
                // The flag is saved before loading, so only the first call goes to the tutorial
                // and later calls load the game scene.
                GameVars.UserAccount.TutorialViewed.Value = true;
                GameVars.UserAccount.Save();

                LoadTutorialScene();
                return;
            }

            LoadGameScene();
        }

        public static void LoadSceneWithLoadingScreen(string name)
        {
            if (!Application.isPlaying)
            {
                Debug.LogWarning($"Scene loader can be called during play mode");
                return;
            }

            LoadingScreen loadingScreen = LoadingScreen.Instance;
            AsyncOperation operation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(name);

            operation.completed += _ => loadingScreen.Hide();
                
            loadingScreen.Show();
            loadingScreen.SetProgressHandler(operation);
        }
    }
}
