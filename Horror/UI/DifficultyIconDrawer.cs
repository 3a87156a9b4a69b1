/*
 * Shows the icon of the currently chosen difficulty, taken from GameVars on Start; the GameObject
 * is deactivated when no difficulty is set.
 */
using System;
using Horror.Behaviours;
using Horror.Data;
using Horror.Settings;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Horror.UI
{
	[Serializable]
	public class DifficultyIconDrawer : Drawer<GameDifficultySettings>
	{
		[SerializeField] public Image image;



		protected virtual void Start()
		{
			SetTarget(GameVars.DifficultySettings);
		}

		protected override void RedrawCore()
		{
			base.gameObject.SetActive(Target != null);
			image.sprite = Target?.icon;
		}
	}
}
