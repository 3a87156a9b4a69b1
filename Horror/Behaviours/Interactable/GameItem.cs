/*
 * Resource entry for one kind of item, with a localization key, a prefab and an interaction audio
 * pattern. Pickup and drop clips are that pattern's enter and exit clips. The display name is
 * looked up with the key plus a "_name" suffix. Create without an argument uses a fresh GUID
 * string as the id.
 */
using System;
using UnityEngine;
using Horror.NoteSystem;
using Horror.Data;
using UnityExtensions.Localization;

namespace Horror.Behaviours.Interactable
{
    [Serializable]
    public class GameItem : ResourceElement
    {
        [SerializeField]
        public string localizationKey;

        [SerializeField]
        private GameItemObject m_Prefab;

        [SerializeField]
        private InteractionAudioPattern m_InteractionAudio = new InteractionAudioPattern();

        public GameItem(string guid) : base(guid)
        {
        }

        public GameItemObject Prefab 
        { 
            get => m_Prefab; 
            set => m_Prefab = value; 
        }

        public InteractionAudioPattern InteractionAudio => m_InteractionAudio;

        public AudioClip[] PickupAudioClips => InteractionAudio.enterAudioClips;

        public AudioClip[] DropAudioClips => InteractionAudio.exitAudioClips;

        /// <summary>
        /// Null when no prefab is set.
        /// </summary>
        public Sprite Icon => Prefab?.icon;

        /// <summary>
        /// Example: key "lantern" gives "lantern_name".
        /// </summary>
        public string NameLocalizationKey => $"{localizationKey}_name";

        public string LocalizedName => LocalizationManager.LocalizationProvider.GetValue(NameLocalizationKey);

        public static GameItem Create(string guid) => new GameItem(guid);

        public static GameItem Create() => Create(System.Guid.NewGuid().ToString());
    }
}
