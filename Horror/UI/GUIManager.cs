/*
 * Holds the blackscreen reference and publishes itself as the static instance in Awake; the most
 * recently awakened instance wins.
 */
using System;
using UnityEngine;

namespace Horror.UI
{
	[Serializable]
	public sealed class GUIManager : MonoBehaviour
	{
		[SerializeField] private BlackscreenUI m_Blackscreen;



		public static GUIManager Instance { get; private set; }



		private void Awake()
		{
			Instance = this;
		}



		public BlackscreenUI Blackscreen => m_Blackscreen;
	}
}
