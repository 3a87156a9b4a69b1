/*
 * Exposes a method that sets the application's target frame rate.
 */
using System;
using UnityEngine;

namespace Horror.UI
{
	[Serializable]
	public class FrameRateSwitcher : MonoBehaviour
	{
		public void SetTargetFrameRate(int frameRate)
		{
			Application.targetFrameRate = frameRate;
		}
	}
}
