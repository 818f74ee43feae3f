/*
 * Adds a menu button that asks the mobile SDK to refresh the current access token and passes the
 * response to the shared HandleResult callback.
 */
namespace Facebook.Unity.Example
{
    using Facebook.MiniJSON;
    using UnityEngine;

    internal class AccessTokenMenu : MenuBase
    {
        protected override void GetGui()
        {
            if (this.Button("Refresh Access Token"))
            {
                FB.Mobile.RefreshCurrentAccessToken(this.HandleResult);
            }
        }
    }
}
