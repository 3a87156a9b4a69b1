/*
 * Identifies the main menu's screens, with Main as the first.
 */
namespace Horror.Screens
{
    public enum MenuScreenId
    {
        Main,
        DifficultySelection,
        Options,
        Credits,
        AdsManager,
        MonsterChooser
    }
}
