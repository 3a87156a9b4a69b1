/*
 * At Start, fetches the monster database from the resources bundle and creates one card per
 * variation under the content transform, keeping the cards in a list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Horror.Monsters.UI
{
	[System.Serializable]
	public class MonsterSelectorUI : MonoBehaviour
	{
		[SerializeField]
		private MonsterSelectorItem itemPrefab;
		[SerializeField]
		public RectTransform content;

		private List<MonsterSelectorItem> m_UIItems = new List<MonsterSelectorItem>();

		void Start()
		{
			// Needs the bundle to hold an asset of exactly this type; otherwise Find returns null.
			MonstersDatabase database = ResourcesBundle.Bundle.Find<MonstersDatabase>();
			foreach (MonsterVariationInfo item in database.Items)
			{
				MonsterSelectorItem uiItem = InstantiateItem(item);

				m_UIItems.Add(uiItem);
			}
		}

		private MonsterSelectorItem InstantiateItem(MonsterVariationInfo item)
		{
			// Passing false keeps the prefab's local layout values when it is parented under
			// content.
			MonsterSelectorItem uiItem = Instantiate(itemPrefab, content, false);
			uiItem.SetData(item);

			return uiItem;
		}
	}
}
