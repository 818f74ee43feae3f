/*
 * Draws buttons that fetch the current app link and, on mobile, the deferred app link, with both
 * results going to HandleResult.
 */
namespace Facebook.Unity.Example
{
    using Facebook.MiniJSON;
    using UnityEngine;

    internal class AppLinks : MenuBase
    {
        protected override void GetGui()
        {
            if (this.Button("Get App Link"))
            {
                FB.GetAppLink(this.HandleResult);
            }

            // Because of the short-circuit, the second button is not drawn at all when not on
            // mobile.
            if (Constants.IsMobile && this.Button("Fetch Deferred App Link"))
            {
                FB.Mobile.FetchDeferredAppLinkData(this.HandleResult);
            }
        }
    }
}
