/*
 * Editor-created assets for monster variations: a database asset holds an array of variation
 * assets, and each variation carries lock details (a default-lock flag and the purchase product id
 * that unlocks it) and display data (banner, icon and a localization id).
 */
using UnityEngine;

namespace Horror.Monsters
{
	[CreateAssetMenu(fileName = "MonstersDatabase", menuName = "Horror/Monsters/Create Monsters Database")]
	public class MonstersDatabase : ScriptableObject
	{
		[SerializeField]
		private MonsterVariationInfo[] _items;

		public MonsterVariationInfo[] Items
		{
			get
			{
				return _items;
			}
		}
	}

	[CreateAssetMenu(fileName = "MonsterVariation", menuName = "Horror/Monsters/Create Monster variation")]
	public class MonsterVariationInfo : ScriptableObject
	{
		[SerializeField]
		public LockerDetails locker;
		[SerializeField]
		public ItemDescriptions descriptions;

		[System.Serializable]
		public class ItemDescriptions
		{
			[SerializeField]
			public Sprite banner;
			[SerializeField]
			public Sprite icon;
			/// <summary>
			/// Base of the keys the selector card builds by adding "_title" and "_desc".
			/// </summary>
			[SerializeField]
			public string localizationId;
		}

		[System.Serializable]
		public class LockerDetails
		{
			[SerializeField]
			public bool lockedByDefault;
			[SerializeField]
			public string unlockerIAPProductId;
		}
	}
}
