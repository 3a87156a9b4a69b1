/*
 * Fades a CanvasGroup's alpha toward a clamped target value with SmoothDamp, one step per frame in
 * a coroutine. Setting Alpha restarts the fade from the group's present alpha.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Horror.UI
{
	[Serializable]
	[RequireComponent(typeof(CanvasGroup))]
	public sealed class BlackscreenUI : MonoBehaviour
	{
		private CanvasGroup m_CanvasGroup;

		private float m_Alpha;
		private float m_Velocity;

		[SerializeField] public float smoothTime = 1.1f;

		private CoroutineWorker m_CoroutineWorker;

		private float m_SmoothTimeDecreaseStep = 0.0075f;



		public CanvasGroup CanvasGroup => this.ResolveComponent(ref m_CanvasGroup);

		public float Alpha
		{
			get => m_Alpha;
			set
			{
				m_Alpha = Mathf.Clamp01(value);
				StartAlphaChanging();
			}
		}



		private void Awake()
		{
			// Alpha must not be set before Awake has run, since the worker it restarts is created
			// here.
			m_CoroutineWorker = new(ChangeAlpha);
		}

		private void StartAlphaChanging()
		{
			m_CoroutineWorker.Stop();
			m_CoroutineWorker.Run();
		}

		/// <summary>
		/// The smoothing time shrinks by a fixed step each frame, so the fade speeds up as it goes;
		/// the loop ends only once the alpha equals the target.
		/// </summary>
		private IEnumerator ChangeAlpha()
		{
			var targetSmoothTime = smoothTime;
			m_Velocity = 0f;

			while (true)
			{
				CanvasGroup.alpha = Mathf.SmoothDamp(CanvasGroup.alpha, Alpha, ref m_Velocity, targetSmoothTime);

				if (CanvasGroup.alpha == Alpha)
				{
					break;
				}

				targetSmoothTime -= m_SmoothTimeDecreaseStep;

				yield return null;
			}
		}
	}
}
