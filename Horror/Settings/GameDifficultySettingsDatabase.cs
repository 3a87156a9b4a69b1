/*
 * Asset listing the available difficulty options, created from the editor's Create menu and read
 * through Difficulties in inspector order.
 */
using UnityEngine;

namespace Horror.Settings
{
    [CreateAssetMenu(menuName = "Horror/Settings/Create game difficulty settings database", fileName = "GameDifficultySettingsDatabase")]
    public class GameDifficultySettingsDatabase : ScriptableObject
    {
        [SerializeField] GameDifficultySettings[] _difficulties;

        public GameDifficultySettings[] Difficulties => _difficulties;
    }
}
