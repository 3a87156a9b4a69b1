/*
 * Opens the game's Google Play store page; the method is public so UI events can call it.
 */
using UnityEngine;

namespace Horror
{
    public class UrlActions : MonoBehaviour    
    {
        public void OpenGooglePlayUrl() => Application.OpenURL("https://play.google.com/store/apps/details?id=telnetro.silentum_overture");
    }
}
