/*
 * Returns to the menu scene, either immediately or after a delay in seconds run by a coroutine on
 * this component.
 */
using System;
using UnityEngine;
using System.Collections;

namespace Horror.UI
{
	[Serializable]
	public class GameEndUI : MonoBehaviour
	{
		public void Continue()
		{
			SceneManager.LoadMenuScene();
		}

		public void Continue(float delay)
		{
			StartCoroutine(ContinueDelayed(delay));
		}



		private IEnumerator ContinueDelayed(float delay)
		{
			yield return new WaitForSeconds(delay);
			Continue();
		}
	}
}
