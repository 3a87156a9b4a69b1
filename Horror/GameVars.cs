/*
 * Holds process-wide static state shared across scenes: the selected monster and difficulty set by
 * GameInitializer, the user account and its storage, the social manager, and the events raised
 * when a game is finished or failed. The private constructor prevents instances.
 */
using UnityEngine.Events;

using Horror.Monsters;
using Horror.Social;
using Horror.Settings;

namespace Horror
{
    public sealed class GameVars
    {
        public static MonsterVariationInfo SelectedMonster;
        public static GameDifficultySettings DifficultySettings;

        public readonly static ResponsiveValue<bool> PlayerInputActive = new ResponsiveValue<bool>(true);

        public readonly static Account UserAccount = new Account();
        public readonly static IStorage Storage = new PersistentStorage();

        public readonly static SocialManager SocialManager = new SocialManager();
        
        // используется для уведомлений о получении или провале в игре
        public static UnityEvent OnGameFinished = new UnityEvent();
        public static UnityEvent OnGameFailed = new UnityEvent();

        private GameVars() { } 
    }
}
