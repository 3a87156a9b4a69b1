/*
 * A list of platform achievements that can be addressed by id. Reading the string indexer does a
 * linear search and returns the first match or null. Assigning through the indexer ignores the
 * value and appends a new achievement with that id, created by Unity's Social API. Add(string)
 * does the same and does not check for duplicates.
 */
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace Horror.Social
{
    public class AchievementCollection : List<IAchievement>
    {
        #region Constructor

        public AchievementCollection() : base() { }

        public AchievementCollection(params IAchievement[] achievements) : this((IEnumerable<IAchievement>)achievements) { }

        public AchievementCollection(IEnumerable<IAchievement> achievements)
        {
            AddRange(achievements);
        }

        #endregion

        public IAchievement this[string id]
        {
            get => Find(id);
            set => Add(id);
        }

        public void Add(string id)
        {
            IAchievement achievement = UnityEngine.Social.CreateAchievement();
            achievement.id = id;
            Add(achievement);
        }

        public IAchievement Find(string id)
        {
            return Find((achievement) => achievement.id == id);
        }
    }
}
