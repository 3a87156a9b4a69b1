/*
 * Identifies the in-game menu screens, main and settings.
 */
namespace Horror.Screens
{
    public enum InGameMenuScreenId
    {
        Main,
        Settings
    }
}
