/*
 * Draws a button that logs one fixed app event with a description parameter, updates the menu
 * status and writes a log line pointing to the analytics page for the current app id.
 */
namespace Facebook.Unity.Example
{
    using Facebook.MiniJSON;
    using System.Collections.Generic;
    using UnityEngine;

    internal class AppEvents : MenuBase
    {
        protected override void GetGui()
        {
            if (this.Button("Log FB App Event"))
            {
                this.Status = "Logged FB.AppEvent";
                var eventName = "fb_mobile_achievement_unlocked";
                // A null value logs the event without any numeric value attached.
                float? logValue = null;
                var parameters = new Dictionary<string, object>() {
                    { "fb_description", "Clicked 'Log AppEvent' button" },
                };
                FB.LogAppEvent(
                    eventName,
                    logValue,
                    parameters
                );
                // The log link is built from FB.AppId, so it only reaches the right page after the
                // SDK has an app id.
                LogView.AddLog("You may see results showing up at https://www.facebook.com/analytics/" + FB.AppId);
            }
        }
    }
}
