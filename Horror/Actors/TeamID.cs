/*
 * Tells which side an actor belongs to, the player or the monster.
 */
namespace Horror.Actors
{
    public enum TeamID
    {
        Player,
        Monster
    }
}
