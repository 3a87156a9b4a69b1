/*
 * Shows the sign-in state as an icon. Clicking the button starts authentication, and each status
 * change reapplies the connected or disconnected theme. The theme is also applied once at Start,
 * so the icon is correct before any event arrives.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

namespace Horror.Social.UI
{
    [System.Serializable]
    public class SocialAuthController : MonoBehaviour
    {
        [Header("Generic")]
        [SerializeField] public Image iconImage;
        [SerializeField] public Button button;

        [Header("Themes")]
        [SerializeField] public NetworkTheme connectedTheme;
        [SerializeField] public NetworkTheme disconnectedTheme;


        void Start()
        {
            // The shared event's listener is removed on destroy; the button's goes with the button.
            button.onClick.AddListener(GameVars.SocialManager.Authenticate);
            GameVars.SocialManager.OnAuthenticationStatusChanged.AddListener(this.UpdateTheme);

            this.UpdateTheme();
        }

        void OnDestroy()
        {
            GameVars.SocialManager.OnAuthenticationStatusChanged.RemoveListener(this.UpdateTheme);
        }

        public void UpdateTheme()
        {
            var activeUser = UnityEngine.Social.localUser;

            // Reads the live status because the event carries no result.
            if (activeUser.authenticated)
                this.ApplyTheme(this.connectedTheme);
            else
                this.ApplyTheme(this.disconnectedTheme);

        }

        protected void ApplyTheme(NetworkTheme theme)
        {
            // Sprite and tint are replaced together, so switching themes never keeps either one
            // from the other theme.
            this.iconImage.sprite = theme.icon;
            this.iconImage.color = theme.color;
        }

        #region Theme struct

        [System.Serializable]
        public struct NetworkTheme
        {
            [SerializeField] public Sprite icon;
            [SerializeField] public Color color;
        }

        #endregion
    }

}
