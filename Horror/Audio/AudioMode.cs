/*
 * Tells whether audio is in its menu mode or its game mode.
 */
namespace Horror.Audio
{
    public enum AudioMode
    {
        Menu,
        Game
    }
}
