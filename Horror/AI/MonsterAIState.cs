/*
 * Lists the behaviour modes a monster's AI can be in.
 */
namespace Horror.AI
{
    public enum MonsterAIState
    {
        Idle,
        Chase,
        Scouting,
        Patrol,
        DetectionFreeze,
        Attack,
        Sleep,
        HideAndWait,
        WaitForPlayer
    }
}
