/*
 * One button in the difficulty menu shows the settings' localized label, icon and button colour. A
 * click stores those settings as the game's difficulty and loads the game or the tutorial scene.
 * Clicks with no target do nothing.
 */
using System;
using Horror.Actors;
using Horror.Interactions;
using Horror.Settings;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Horror.UI
{
	[Serializable]
	public class DifficultyUIItem : Drawer<GameDifficultySettings>
	{
		[SerializeField] public TMPLocalizer labelLocalizer;
		[SerializeField] public Image icon;
		[SerializeField] public Image buttonImage;
		[SerializeField] public Button button;



		protected virtual void Start()
		{
			button.onClick.AddListener(OnClick);
		}

		private void OnClick()
		{
			if (Target == null) return;

			GameVars.DifficultySettings = Target;
			SceneManager.LoadGameOrTutorial();
		}

		protected override void RedrawCore()
		{
			if (Target == null)
			{
				return;
			}

			labelLocalizer.localizationKey = Target.localizationKey;
			labelLocalizer.UpdateText();

			icon.sprite = Target.icon;
			buttonImage.color = Target.buttonColor;
		}
	}
}
