/*
 * Unlocks an achievement by setting its progress to 100 percent and reporting it. The overload
 * without a callback passes one that ignores the result.
 */
using System;
using UnityEngine.SocialPlatforms;

namespace Horror.Social
{
    public static class AchievementExtensions
    {
        public static void Unlock(this IAchievement achievement)
        {
            achievement.Unlock((status) => { });
        }

        public static void Unlock(this IAchievement achievement, Action<bool> callback)
        {
            achievement.percentCompleted = 100;

            achievement.ReportProgress(callback);
        }
    }
}
