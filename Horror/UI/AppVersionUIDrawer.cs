/*
 * On Start, writes the application version into the text field, prefixed by a smaller-size V.
 */
using System;
using Horror.Interactions;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace Horror.UI
{
	[Serializable]
	public class AppVersionUIDrawer : MonoBehaviour
	{
		[SerializeField] private TMP_Text _versionText;


        private void Start()
        {
			_versionText.text = $"<size=80%>V</size> {Application.version}";
        }
    }
}
