using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a new player on a new device: fresh saved data, the stand-ins at their defaults,
/// and the output captured. Launch starts the scene as the example does.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GM gm;
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid());
        Application.platform = RuntimePlatform.Android;
        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        Screen.width = 1080;
        Screen.height = 1920;
        SystemInfo.deviceModel = "Host PC";
        Polymer.PolyBaseApi.rewardReady = true;
        Polymer.PolyBaseApi.interstitialShown = 0;
        Social.signInSucceeds = true;
        Social.SignOut();
        Social.boards.Clear();
        cn.sharesdk.unity3d.ShareSDK.response = cn.sharesdk.unity3d.ResponseState.Success;
        UnityEngine.Analytics.AnalyticsEvent.events.Clear();
        Firebase.Analytics.FirebaseAnalytics.events.Clear();
        Umeng.Analytics.events.Clear();
        UnityEngine.Random.InitState(1);
        Engine.rethrow = true;
        Engine.Reset();
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Engine.Reset();
        if (Directory.Exists(Application.persistentDataPath)) Directory.Delete(Application.persistentDataPath, true);
    }

    protected string Out { get { return output.ToString(); } }

    /// <summary>Starts the game as the example does and lets its first frames run.</summary>
    protected void Launch(bool closeDaily = true)
    {
        gm = Scene.Build();
        Host.Wait(0.1f);
        if (closeDaily) Host.Tap("closeDaily");
    }

    /// <summary>Quits and starts again on the same device.</summary>
    protected void Relaunch()
    {
        Social.SignOut();
        Launch();
    }

    protected static string Text(string name)
    {
        return Host.Find(name).GetComponent<TextMeshProUGUI>().text;
    }

    protected static bool Active(string name)
    {
        return Host.Find(name) != null;
    }

    /// <summary>Waits in steps of a tenth of a second until the condition holds, at most the given time.</summary>
    protected static bool WaitFor(Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds && !condition(); t += 0.1f) Host.Wait(0.1f);
        return condition();
    }

    protected Enemy[] Enemies { get { return gm.enemyPool.GetActiveObjects(); } }

    /// <summary>Plays a round until the game over panel shows.</summary>
    protected void PlayUntilGameOver()
    {
        Host.Tap("play");
        Assert.True(WaitFor(() => gm.gameOverPanel.activeSelf, 60));
    }

    /// <summary>Starts a round in which no enemy group comes, so a rule can be watched alone: play is pressed and the spawner stopped within one frame.</summary>
    protected void PlayWithoutEnemies()
    {
        Host.Find("play").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        gm.enemyGroupManager.StopAllCoroutines();
    }

    protected static bool Logged(string analyticsEvent)
    {
        return UnityEngine.Analytics.AnalyticsEvent.events.Contains(analyticsEvent)
            && Firebase.Analytics.FirebaseAnalytics.events.Contains(analyticsEvent)
            && Umeng.Analytics.events.Contains(analyticsEvent);
    }
}
