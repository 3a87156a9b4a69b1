/*
 * Builds the difficulty menu on Start: one item per entry in the difficulty database found in the
 * resources bundle. Each item is instantiated under the content transform and given its settings
 * as target. Created items are kept in a list in database order.
 */
using System;
using System.Collections.Generic;
using Horror.Data;
using Horror.Interactions;
using Horror.Settings;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Horror.UI
{
	[Serializable]
	public class DifficultyUI : MonoBehaviour
	{
		[SerializeField]
		private DifficultyUIItem itemPrefab;

		[SerializeField] public RectTransform content;

		private List<DifficultyUIItem> m_UIItems = new();



		private void Start()
		{
			GameDifficultySettingsDatabase database = ResourcesBundle.Bundle.Find<GameDifficultySettingsDatabase>();

			foreach (var settings in database.Difficulties)
			{
				var item = InstantiateItem(settings);
				m_UIItems.Add(item);
			}
		}

		private DifficultyUIItem InstantiateItem(GameDifficultySettings settings)
		{
			var created = Instantiate(itemPrefab, content, false);
			created.SetTarget(settings);
			return created;
		}
	}
}
