/*
 * Sets the AppsFlyer key and app ID and starts it at Start; TrackTest sends a sample rich event.
 */
using System.Collections.Generic;
using UnityEngine;

public class AppsFlyerSetup : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.setAppID("YOUR_APP_ID");
        AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY", "AppsFlyerTrackerCallbacks");
    }

    public void TrackTest()
    {
        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        eventValues.Add("a", "b");
        // Sends the event "Test" with a single pair, a=b.
        AppsFlyer.trackRichEvent("Test", eventValues);
    }
}
