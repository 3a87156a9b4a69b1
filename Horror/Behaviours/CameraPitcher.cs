/*
 * Each frame scales the camera's local height by a value that settings gives for the current game
 * time. The unscaled height is kept as a base, so the factor is applied to that base and never
 * compounds.
 */
using System;
using UnityEngine;

using static Horror.Behaviours.ComponentResolveExtensions;


namespace Horror.Behaviours
{
	[RequireComponent(typeof(Camera)), Serializable]
	public class CameraPitcher : MonoBehaviour
	{
		[SerializeField]
		public PitchSettings settings;


		[SerializeField, Range(0.0f, 1.0f)]
		public float accelerationMaster;
		private Camera m_Camera;
		private Transform m_CachedTransform;
		private Vector3 m_PreviousPosition;
		private Vector3 m_ModifiedPosition;

		public Camera Camera => ResolveComponent(gameObject, ref m_Camera);
		public Transform CachedTransform => ResolveComponent(gameObject, ref m_CachedTransform);

		private void Update()
		{
			if (settings == null)
			{
				return;
			}
			Pitch();
		}

		private void Pitch()
		{
			// A mismatch means something else moved the camera since the last write, so that
			// position becomes the new base. Example: base y 1.6 and a factor of 0.9 write 1.44;
			// next frame the position still equals 1.44, so the base stays 1.6.
			if(m_ModifiedPosition != CachedTransform.localPosition)
			{
				m_PreviousPosition = CachedTransform.localPosition;
			}

			m_ModifiedPosition = m_PreviousPosition;
			m_ModifiedPosition.y *= settings.Evaluate(Time.time);

			CachedTransform.localPosition = m_ModifiedPosition;
		}
	}
}
