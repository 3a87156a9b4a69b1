/*
 * Each frame gives the object the target camera's orientation, keeping it parallel to the view
 * plane. It falls back to the main camera at Start.
 */
using UnityEngine;

namespace Horror.Behaviours
{
	public class Billboard : MonoBehaviour
	{
		private float m_AutoResolveCounter;
		private float m_AutoResolveDelay = 1.0f;

		public Camera TargetCamera { get; set; }
		public bool HasTargetCamera => TargetCamera != null;

		private void Start()
		{
			if(TargetCamera == null)
			{
				TargetCamera = Camera.main;
			}
		}
		private void Update()
		{
			UpdateRotationView();
		}
		private void UpdateRotationView()
		{
			// Looking one unit along the camera's forward, with the camera's up, copies the camera
			// rotation.
			transform.LookAt(transform.position + TargetCamera.transform.rotation * Vector3.forward, TargetCamera.transform.rotation * Vector3.up);
		}
	}
}
