/*
 * Exposes menu actions for UI events. Each Select method forwards a screen id to the
 * MenuScreenManager, while StartGame, SaveAccount and QuitGame act on the user account, scenes and
 * application. The static Instance points to the most recently awakened handler.
 */
using Horror.Screens;
using UnityEngine;

namespace Horror.Screens
{
    [System.Serializable]
    public class MenuScreenHandler : MonoBehaviour
    {
        public static MenuScreenHandler Instance { get; private set; }

        [SerializeField]
        public MenuScreenManager screenManager;

        protected virtual void Awake()
        {
            // Each handler overwrites this when it wakes, so with several handlers in a scene the
            // last one wins.
            Instance = this;
        }

        public void SelectDifficultyScreen()
        {
            screenManager.SelectScreen(MenuScreenId.DifficultySelection);
        }

        public void SelectMainScreen()
        {
            screenManager.SelectScreen(MenuScreenId.Main);
        }

        public void SelectOptionsScreen()
        {
            screenManager.SelectScreen(MenuScreenId.Options);
        }

        public void SelectCreditsScreen()
        {
            screenManager.SelectScreen(MenuScreenId.Credits);
        }

        public void SelectAdsManagerScreen()
        {
            screenManager.SelectScreen(MenuScreenId.AdsManager);
        }

        public void SelectMonsterSelectorScreen()
        {
            screenManager.SelectScreen(MenuScreenId.MonsterChooser);
        }

        public void StartGame()
        {
            Debug.Log(GameVars.UserAccount.TutorialViewed.Value);

            // On the first start TutorialViewed is false, so it is set and saved before the
            // tutorial loads; every later start goes straight to the game scene.
            if (GameVars.UserAccount.TutorialViewed.Value)
            {
                SceneManager.LoadGameScene();
            }
            else
            {
                GameVars.UserAccount.TutorialViewed.Value = true;

                // Saving before the scene change keeps the flag even if the game quits during the
                // tutorial.
                GameVars.UserAccount.Save();

                SceneManager.LoadTutorialScene();
            }
        }

        public void SaveAccount()
        {
            GameVars.UserAccount.Save();
        }

        public void QuitGame()
        {
            // Application.Quit has no effect in the editor.
            Application.Quit();
        }
    }
}
