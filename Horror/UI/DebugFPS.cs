/*
 * Displays a smoothed frame time and frame rate, updated every frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Horror.UI
{
	[Serializable]
	public class DebugFPS : MonoBehaviour
	{
		[SerializeField] protected Text uiOutput;

		private float deltaTime;



		public float Fps { get; private set; }
		public float Msec { get; private set; }



		private void Update()
		{
			// Moving average: each frame moves the estimate a tenth of the way toward the latest
			// unscaled delta, so at 60 fps it settles near 16.7 ms.
			deltaTime += ((Time.unscaledDeltaTime) - deltaTime) * 0.1f;
			Msec = deltaTime * 1000.0f;
			Fps = 1.0f / deltaTime;

			uiOutput.text = $"{Msec:0.0} ms ({Fps:0.} fps)";
		}
	}
}
