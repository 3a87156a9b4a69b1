/*
 * Holds a player's persistent account state: purchase and view flags, the tips toggle, nested game
 * settings and the set of unlocked character ids. Serialize writes each value under a fixed string
 * key, with game settings stored as a nested container. Deserialize reads the same keys back and
 * applies each one only when it is present with the expected type, so missing or mistyped keys
 * keep their current values. UnlockCharacter is the only path here that raises
 * CharacterUnlockedEvent.
 */
using System;
using System.Collections.Generic;
using UnityExtensions.Serialization;

namespace Horror
{
    public class Account : ISerializable
    {
        public class CharacterUnlockedEventHandler : UnityEngine.Events.UnityEvent<string> { }

        public readonly ResponsiveValue<bool> SpecialOfferPurchased = new ResponsiveValue<bool>(false);
        public readonly ResponsiveValue<bool> AdsDisabled = new ResponsiveValue<bool>(false);
        public readonly ResponsiveValue<bool> TutorialViewed = new ResponsiveValue<bool>(false);
        public readonly ResponsiveValue<bool> IntroViewed = new ResponsiveValue<bool>(false);
        public readonly ResponsiveValue<bool> TipsEnabled = new ResponsiveValue<bool>(true);

        public readonly GameSettings GameSettings = new GameSettings();

        /// <summary>
        /// A list used as a set: UnlockCharacter rejects repeats, but Deserialize copies the stored
        /// list exactly as it is.
        /// </summary>
        readonly List<string> UnlockedCharacters = new List<string>();

        private CharacterUnlockedEventHandler _characterUnlockedEvent = new CharacterUnlockedEventHandler();
        public CharacterUnlockedEventHandler CharacterUnlockedEvent => _characterUnlockedEvent; 

        public bool CharacterUnlocked(string id)
        {
            return UnlockedCharacters.Contains(id);
        }

        /// <summary>
        /// Adds the id and raises the event only on the first unlock, so a second call with the
        /// same id does nothing. The add comes before the invoke, so listeners already see
        /// CharacterUnlocked(id) as true.
        /// </summary>
        public void UnlockCharacter(string id)
        {
            if (CharacterUnlocked(id))
            {
                return;
            }

            UnlockedCharacters.Add(id);
            CharacterUnlockedEvent.Invoke(id);
        }

        #region ISerializable Methods
        public void Deserialize(SerializationContainer container)
        {
            if (container.KeyValueIs<bool>("special_offer_state"))
                SpecialOfferPurchased.Value = (bool)(bool)container["special_offer_state"];

            if (container.KeyValueIs<bool>("tips_enabled"))
                TipsEnabled.Value = (bool)container["tips_enabled"];

            if (container.KeyValueIs<bool>("ads_disabled"))
                AdsDisabled.Value = (bool)(bool)container["ads_disabled"];

            if (container.KeyValueIs<bool>("tutorial_viewed"))
                TutorialViewed.Value = (bool)container["tutorial_viewed"];

            if (container.KeyValueIs<SerializationContainer>("game_settings"))
                GameSettings.Deserialize((SerializationContainer)container["game_settings"]);

            if (container.KeyValueIs<bool>("intro_viewed"))
                IntroViewed.Value = (bool)container["intro_viewed"];

            // Replaces rather than merges: the current unlocks are cleared before the stored ones
            // are added.
            if (container.KeyValueIs<List<string>>("unlocked_characters"))
            {
                UnlockedCharacters.Clear();
                UnlockedCharacters.AddRange((List<string>)container["unlocked_characters"]);
            }
        }

        public void Serialize(SerializationContainer container)
        {
            container["ads_disabled"] = AdsDisabled.Value;
            container["tips_enabled"] = TipsEnabled.Value;
            container["special_offer_state"] = SpecialOfferPurchased.Value;
            container["tutorial_viewed"] = TutorialViewed.Value;
            container["intro_viewed"] = IntroViewed.Value;
            container["game_settings"] = SerializationContainer.Serialize(GameSettings);
            container["unlocked_characters"] = UnlockedCharacters;
        }
        #endregion
    }
}
