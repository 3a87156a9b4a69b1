/*
 * A list of platform leaderboards that can be addressed by id. Reading the string indexer returns
 * the first match or null. Assigning through the indexer ignores the value and appends a new
 * leaderboard with that id, created by Unity's Social API. Add(string) does the same without
 * checking for duplicates.
 */
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace Horror.Social
{
    public class LeaderboardCollection : List<ILeaderboard>
    {
        #region Constructor

        public LeaderboardCollection() : base() { }

        public LeaderboardCollection(params ILeaderboard[] items) : this((IEnumerable<ILeaderboard>)items) { }

        public LeaderboardCollection(IEnumerable<ILeaderboard> items)
        {
            AddRange(items);
        }

        #endregion

        public ILeaderboard this[string id]
        {
            get => Find(id);
            set => Add(id);
        }

        public void Add(string id)
        {
            ILeaderboard leaderboadItem = UnityEngine.Social.CreateLeaderboard();
            leaderboadItem.id = id;
            Add(leaderboadItem);
        }

        public ILeaderboard Find(string id)
        {
            return Find((item) => item.id == id);
        }
    }
}
