/*
 * Holds one difficulty option: a localization key and icon for display, a button color, and the
 * MonsterSettings asset used at that level.
 */
using System;
using UnityEngine;

namespace Horror.Settings
{
    [Serializable]
    public class GameDifficultySettings
    {
        #region Fields

        [SerializeField]
        public string localizationKey;

        [SerializeField]
        public Sprite icon;

        [SerializeField]
        public MonsterSettings monsterSettings;

        [SerializeField]
        public Color buttonColor;

        #endregion
    }

}
