/*
 * Instance wrappers around the static SceneManager loaders, so inspector-wired events such as
 * button clicks, which need a component method, can trigger scene loads.
 */
using System;

using UnityEngine;

namespace Horror.SceneMangement
{
    [Serializable]
    public sealed class SceneManagerCommnads : MonoBehaviour
    {
        public void LoadGameEndScene()
        {
            SceneManager.LoadGameEndScene();
        }
        
        public void LoadGameScene()
        {
            SceneManager.LoadGameScene();
        }
        
        public void LoadMenuScene()
        {
            SceneManager.LoadMenuScene();
        }
        
        public void LoadTutorialScene()
        {
            SceneManager.LoadTutorialScene();
        }
    }
}
