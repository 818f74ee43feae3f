/*
 * Exercises the game's links to outside services through the GameTest harness: leaderboard
 * sign-in, screenshot sharing, the rating reward, analytics fan-out, the Android back key, audio
 * and effect pools, notch layout, money formatting, editor menu items and the Facebook example
 * menus. Each test launches or builds a scene, drives it with Host taps, waits and menu calls,
 * then checks game state, PlayerPrefs and the captured log in Out. The fake SDK statics such as
 * Social.signInSucceeds, ShareSDK.response and PolyBaseApi.rewardReady are set before the step
 * that reads them, so where a test places each assignment decides which path it covers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using cn.sharesdk.unity3d;
using Facebook.Unity;
using Facebook.Unity.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServiceTests : GameTest
{
    /// <summary>
    /// Prefix of the log line written when the store page is opened; the rating tests count lines
    /// containing it.
    /// </summary>
    const string store = "OpenURL https://play.google.com/store/apps/details?id=";

    /// <summary>
    /// Plays a round and returns to the home screen with a nonzero score where possible, so the
    /// best score and leaderboard posting have something to report.
    /// </summary>
    void RoundHome()
    {
        Host.Tap("play");
        // Taps continue while a game-over panel appears within 60 and the score is still 0, for at
        // most 9 tries, so a round that scores nothing is carried on instead of ending at 0.
        for (int i = 0; i < 9 && WaitFor(() => gm.gameOverPanel.activeSelf, 60) && gm.Score == 0; i++) Host.Tap("continue");
        Host.Wait(2.1f);
        Host.Tap("skip");
        Host.Tap("home");
    }

    /// <summary>
    /// Reads the coin counter on screen; int.Parse throws if the label holds a formatted value such
    /// as "1k".
    /// </summary>
    int Coins { get { return int.Parse(Text("coins")); } }

    [Fact]
    public void Leaderboard_BestPostedAfterSignIn_BoardShown_SignInAtStart()
    {
        // Sign-in fails at launch and is allowed to succeed only afterwards, so a best score
        // reaching the board shows that sign-in is tried again later.
        Social.signInSucceeds = false;
        Launch();
        Social.signInSucceeds = true;
        RoundHome();
        var best = Text("best");
        Assert.NotEqual("0", best);
        // The board entry must equal the best shown on the home screen, not merely exist.
        Assert.Equal(best, Social.boards["LEADERBOARD_ID"].ToString());
        Host.Tap("leaderboard");
        Assert.Contains("leaderboards: LEADERBOARD_ID best " + best, Out);
        // After the relaunch the user is already authenticated, showing that sign-in also runs at
        // start.
        Relaunch();
        Assert.True(Social.localUser.authenticated);
    }

    [Fact]
    public void FailedSignIn_ShowsMessageBox_PostsNoScore()
    {
        Social.signInSucceeds = false;
        Launch();
        Host.Tap("leaderboard");
        Assert.Equal("Authenticating failed", Text("msgText"));
        Host.Tap("closeMsg");
        RoundHome();
        // Finishing a round while signed out brings the message box up again instead of posting.
        Assert.True(Active("MessageBox"));
        Assert.Empty(Social.boards);
        Assert.DoesNotContain("leaderboards:", Out);
        Assert.DoesNotContain("ReportScore", Out);
        Host.Tap("closeMsg");
        // Once sign-in works, the leaderboard button both signs in and shows the board, which is
        // still empty because nothing was posted earlier.
        Social.signInSucceeds = true;
        Host.Tap("leaderboard");
        Assert.Contains("leaderboards: empty", Out);
        Assert.False(Active("MessageBox"));
    }

    /// <summary>
    /// Finds the single share log line for the platform and parses the JSON after its first brace;
    /// Single throws if the line is missing or logged twice.
    /// </summary>
    Newtonsoft.Json.Linq.JObject Shared(string platform)
    {
        var line = Out.Split('\n').Single(l => l.StartsWith("[ShareSDK] 分享截图 -> " + platform + ": "));
        return Newtonsoft.Json.Linq.JObject.Parse(line.Substring(line.IndexOf('{')));
    }

    [Fact]
    public void Share_SavesPng_SharesPlatformContent_LogsSuccess()
    {
        // The screen size is set before Launch, and the saved screenshot's header bytes are
        // checked against it below.
        Screen.width = 1125;
        Screen.height = 2436;
        Launch();
        Host.Tap("share");
        Host.Tap("Twitter");
        var path = Application.persistentDataPath + "/jieping.png";
        var png = File.ReadAllBytes(path);
        // Compares the first four bytes and the eight bytes at offset 16 of the saved file against
        // a fixed table.
        Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0, 0, 4, 0x65, 0, 0, 9, 0x84 }, png.Take(4).Concat(png.Skip(16).Take(8)));
        var json = Shared("Twitter");
        Assert.Equal(path, (string)json["imagePath"]);
        // The text must be one of four messages, one of which embeds gm.sumCoin, followed by a
        // newline and the store link.
        Assert.Matches("^(The Best Tank Shooter|The most amazing tank shooter|.*获得" + gm.sumCoin + "枚金币！|在《坦克总动员》最终胜利！)\nhttps://play", (string)json["text"]);
        Assert.True(Logged("Share_Success_Twitter"));
        Host.Tap("share");
        // The share sheet opened a second time does not offer KakaoTalk.
        Assert.False(Active("KakaoTalk"));
        Host.Tap("Facebook");
        json = Shared("Facebook");
        Assert.Equal("Webpage", (string)json["type"]);
        Assert.StartsWith("https://play", (string)json["url"]);
        // A Facebook share is a webpage with a URL only: both imagePath and text must be absent,
        // so the coalesced value is null.
        Assert.Null(json["imagePath"] ?? json["text"]);
        Assert.True(Logged("Share_Success_Facebook"));
    }

    [Fact]
    public void FailedOrCancelledShare_NoSuccessEvent()
    {
        Launch();
        var m = Host.Find("ShareSDK").GetComponent<ShareSDKManager>();
        int ok = 0, failed = 0;
        // Counters on the manager's own events show whether each outcome reached the success or
        // the failure listener.
        m.shareSucceed.AddListener(() => ok++);
        m.shareFaild.AddListener(() => failed++);
        // Every share answers Fail from here on; the second share is closed instead, which counts
        // as a cancel.
        ShareSDK.response = ResponseState.Fail;
        Host.Tap("share");
        Host.Tap("WeChat");
        Host.Tap("share");
        Host.Tap("closeShare");
        Assert.False(Active("ShareEditor"));
        Assert.Equal(0, ok);
        // Both the failure and the cancel raise shareFaild, so the count is 2 and no success is
        // seen.
        Assert.Equal(2, failed);
        Assert.Contains("error msg = share to WeChat failed", Out);
        Assert.Contains("[ShareSDK]cancel !", Out);
        // No Share_ event may reach any of the three analytics lists on failure or cancel.
        Assert.DoesNotContain(Umeng.Analytics.events.Concat(Firebase.Analytics.FirebaseAnalytics.events).Concat(UnityEngine.Analytics.AnalyticsEvent.events), e => e.StartsWith("Share_"));
    }

    [Fact]
    public void Rating_Pays500_OpensStore()
    {
        Launch();
        int c = Coins;
        Host.Tap("rate");
        // The 500 coins arrive after a short delay rather than on the same frame as the tap.
        Host.Wait(0.05f);
        Assert.Equal(c + 500, Coins);
        Assert.Contains(store, Out);
        Assert.False(Active("rateHint"));
    }

    [Fact]
    public void Rating_PaidOnlyOnce_AcrossRelaunch()
    {
        Launch();
        int c = Coins;
        Host.Tap("rate");
        Host.Tap("rate");
        Relaunch();
        Assert.False(Active("rateHint"));
        Host.Tap("rate");
        Assert.Equal(c + 500, Coins);
        // Three taps over the relaunch open the store three times but pay 500 only once, so the
        // reward is kept in saved data.
        Assert.Equal(3, Out.Split('\n').Count(l => l.Contains(store)));
    }

    [Fact]
    public void Analytics_EachEventOnceToEachSdk_AppsFlyer()
    {
        Launch();
        Host.Tap("shop");
        Host.Tap("closeShop");
        Host.Tap("play");
        // Opening the shop and starting play must each reach the Unity, Firebase and Umeng lists
        // exactly once.
        foreach (var n in new[] { "Open_Store", "Play" })
            foreach (var list in new[] { UnityEngine.Analytics.AnalyticsEvent.events, Firebase.Analytics.FirebaseAnalytics.events, Umeng.Analytics.events })
                Assert.Equal(1, list.Count(e => e == n));
        // Calls every public GM method whose name starts with LogEvent_ through reflection,
        // passing "x" for string parameters and Activator.CreateInstance defaults for the rest.
        foreach (var m in typeof(GM).GetMethods().Where(x => x.Name.StartsWith("LogEvent_")))
        {
            var lists = new[] { UnityEngine.Analytics.AnalyticsEvent.events, Firebase.Analytics.FirebaseAnalytics.events, Umeng.Analytics.events };
            // The lists are cleared per method so each check sees only that call's events.
            foreach (var l in lists) l.Clear();
            m.Invoke(gm, m.GetParameters().Select(p => p.ParameterType == typeof(string) ? "x" : Activator.CreateInstance(p.ParameterType)).ToArray());
            // All three SDKs must hold the same sequence, and Assert.Single on the first then
            // fixes it at one event.
            foreach (var l in lists) Assert.Equal(lists[0], l);
            Assert.Single(lists[0]);
        }
        Assert.Contains("[AppsFlyer] init YOUR_APPSFLYER_DEV_KEY", Out);
        int count = AppsFlyer.events.Count;
        // A test track adds exactly one AppsFlyer event and logs its payload.
        Host.Find("AppsFlyer").GetComponent<AppsFlyerSetup>().TrackTest();
        Assert.Equal(count + 1, AppsFlyer.events.Count);
        Assert.Contains("[AppsFlyer] Test {\"a\":\"b\"}", Out);
    }

    const string back = "[Android] com.unity3d.player.UnityPlayer.currentActivity.onBackPressed()";

    [Fact]
    public void BackKey_OnAndroid_GoesToOnBackPressed()
    {
        Launch();
        Host.Back();
        // One back press gives exactly one onBackPressed line, not one per frame.
        Assert.Equal(1, Out.Split('\n').Count(l => l == back));
    }

    [Fact]
    public void BackKey_OffAndroid_OrNoKey_DoesNothing()
    {
        Launch();
        // A frame is run with no key pressed before the platform is switched off Android, so
        // neither case may log the call.
        Engine.Frame();
        Application.platform = RuntimePlatform.IPhonePlayer;
        Host.Back();
        Assert.DoesNotContain("onBackPressed", Out);
    }

    [Fact]
    public void Audio_PoolReusesAndGrows_StarLoopsDuringBurst()
    {
        Launch();
        Host.Wait(1);
        Func<int> sources = () => gm.audioSourcePool.GetComponents<AudioSource>().Length;
        // The pool holds 4 sources after the first second.
        Assert.Equal(4, sources());
        for (int round = 0; round < 2; round++)
        {
            // Six plays at once outgrow the 4 sources, so the pool adds 2 and reaches 6; the
            // second round must reuse those 6 instead of growing again.
            for (int i = 0; i < 6; i++) gm.PlayEatItemClip();
            Assert.Equal(6, sources());
            Assert.All(gm.audioSourcePool.GetComponents<AudioSource>(), s => Assert.True(s.isPlaying));
            Host.Wait(0.5f);
            Assert.DoesNotContain(gm.audioSourcePool.GetComponents<AudioSource>(), s => s.isPlaying);
        }
        Host.Tap("play");
        // Places a burst on the player to start the star clip; it plays at 2 seconds and has
        // stopped by 3.5.
        gm.hyperEnergyBurstPool.Allocate().transform.position = gm.player.transform.position;
        Host.Wait(2);
        var star = Engine.Active<AudioSource>().Single(s => s.clip == gm.clip_star);
        Assert.True(star.isPlaying);
        Host.Wait(1.5f);
        Assert.False(star.isPlaying);
    }

    [Fact]
    public void Effects_BackToPools_AnimsRun_ContinueNeedsAd()
    {
        Launch();
        var boom = gm.boomEffectPool.Allocate();
        boom.PlayEffect(Color.red, Vector3.one);
        var hit = gm.ballHitEffectPool.Allocate();
        Host.Wait(0.2f);
        // Both effects are still active at 0.2 seconds and back in their pools by 0.6.
        Assert.True(boom.gameObject.activeSelf && hit.gameObject.activeSelf);
        Host.Wait(0.4f);
        Assert.Empty(gm.boomEffectPool.GetActiveObjects());
        Assert.Empty(gm.ballHitEffectPool.GetActiveObjects());
        var scale = new HashSet<float>();
        for (int i = 0; i < 20; i++) { Host.Wait(0.1f); scale.Add(Host.Find("rateHint").transform.localScale.x); }
        // Sampling the rate hint's scale 20 times at 0.1 intervals must give over 10 distinct
        // values between 1 and 1.2 that come close to 1.2, which shows a running pulse rather than
        // a fixed size.
        Assert.True(scale.Count > 10 && scale.Min() >= 1 && scale.Max() <= 1.2f && scale.Max() > 1.15f);
        Host.Tap("daily");
        var glow = Host.Find("glowDay1").transform;
        float z = glow.eulerAngles.z;
        Host.Wait(1);
        // The day-1 glow turns by 90 degrees in one second.
        Assert.Equal(z + 90, glow.eulerAngles.z, 0);
        Host.Tap("closeDaily");
        var hint = gm.taskManager.taskList[0].finishHint;
        Assert.True(hint.enabled);
        Host.Tap("tasks");
        // Opening the task list turns the first task's finish hint off.
        Assert.False(hint.enabled);
        Host.Tap("closeTasks");
        // With no rewarded ad ready, the continue button after game over stays disabled; it is
        // turned back on before the skip so the double button can be checked.
        Polymer.PolyBaseApi.rewardReady = false;
        PlayUntilGameOver();
        float y = Camera.main.transform.position.y;
        Host.Wait(1);
        // In the second after game over the camera rises by 3 units.
        Assert.Equal(y + 3, Camera.main.transform.position.y, 1);
        Assert.False(Host.Find("continue").GetComponent<Button>().interactable);
        Polymer.PolyBaseApi.rewardReady = true;
        Host.Wait(1.2f);
        Host.Tap("skip");
        Assert.True(Host.Find("double").GetComponent<Button>().interactable);
    }

    [Fact]
    public void NotchedModelOrScreen_MovesTopBarDown44()
    {
        // Each case is model, width, height and expected top-bar offset: a listed model or the
        // 1125x2436 screen moves the bar down 44, while a Pixel at 1080x1920 or 1242x2688 keeps 0,
        // so that resolution alone is not enough.
        foreach (var c in new[] { ("iPhone10,3", 1242, 2688, -44), ("vivo vivo Y85A", 1080, 2280, -44), ("Pixel", 1125, 2436, -44), ("Pixel", 1080, 1920, 0), ("Pixel", 1242, 2688, 0) })
        {
            SystemInfo.deviceModel = c.Item1;
            Screen.width = c.Item2;
            Screen.height = c.Item3;
            Launch();
            Assert.Equal(new Vector2(0, c.Item4), Host.Find("TopBar").GetComponent<RectTransform>().offsetMax);
        }
        // The last case left the screen at 1242x2688, about 2.16 high per unit of width, read here
        // as 216.
        Assert.Equal(216, DeviceInfoTool.CurrentScreenRatio());
    }

    [Fact]
    public void MoneyText_Tiers()
    {
        // Values are cut, not rounded: 12345 gives "12.3k" and 999999999 still gives "999.9m",
        // while int.MaxValue shows "MAX".
        Assert.Equal(new[] { "0", "998", "1k", "12.3k", "1.2m", "999.9m", "999.9m", "MAX" },
            new[] { 0, 998, 1000, 12345, 1234567, 999999998, 999999999, int.MaxValue }.Select(Tools.GetMoneyStringShort));
        // The ulong overload goes on to b and t and never shows MAX, so ulong.MaxValue prints its
        // whole count of trillions.
        Assert.Equal(new[] { "998", "12.3k", "1.2m", "1.2b", "999.9b", "1.2t", "18446744t" },
            new ulong[] { 998, 12345, 1234567, 1234567890, 999999999998, 1234567890123, ulong.MaxValue }.Select(Tools.GetMoneyStringShort));
    }

    /// <summary>
    /// Pooled test item that counts how often the pool calls OnRecycled on it.
    /// </summary>
    class Shell : IPoolAble
    {
        public int recycled;
        public void OnRecycled() { recycled++; }
    }

    [Fact]
    public void SafeObjectPool_AllocatesRecyclesAndResets()
    {
        var pool = new SafeObjectPool<Shell>();
        var a = pool.Allocate();
        // Two allocations with nothing recycled give two distinct objects.
        Assert.NotSame(a, pool.Allocate());
        pool.Recycle(a);
        Assert.Equal(1, a.recycled);
        // A recycled object gets one OnRecycled call and is the one handed out next.
        Assert.Same(a, pool.Allocate());
    }

    [Fact]
    public void EditorMenuItems_ReplayTheCount_SaveForTheNextLaunch()
    {
        Launch();
        PlayUntilGameOver();
        // Forces the round's coins to 7 so doubling must show 14.
        gm.CoinsCount = 7;
        Assert.True(WaitFor(() => Active("skip"), 3));
        Host.Tap("skip");
        Host.Tap("double");
        Assert.True(WaitFor(() => Text("finalCoins") == "14", 3));
        // Resets the counter's start to its inspector value so the replay begins counting from
        // there.
        Host.Find("ResultView").GetComponent<DoubleCoinsAnim>().now = 7; // as set in the inspector
        Host.Menu("ResultView", "Play");
        // The Play menu replays the count: it shows 8 within a second and ends at 14 again.
        Assert.True(WaitFor(() => Text("finalCoins") == "8", 1));
        Assert.True(WaitFor(() => Text("finalCoins") == "14", 3));
        Host.Tap("home");
        Host.Menu("GM", "GetCoins10000");
        // GetCoins10000 leaves the running game at 14 and takes effect only on the next launch.
        Assert.Equal(14, Coins);
        Relaunch();
        Assert.Equal(10000, Coins);
        Host.Menu("GM", "DeletePlayerData");
        Relaunch();
        Assert.Equal(0, Coins);
    }

    [Fact]
    public void ASCII2Char_LogsPrintable_WritesEachCharOnce()
    {
        var cwd = Directory.GetCurrentDirectory();
        // Works inside persistentDataPath so the relative input and output paths land there; the
        // finally block restores the previous directory even when an assert fails.
        Directory.SetCurrentDirectory(Directory.CreateDirectory(Application.persistentDataPath).FullName);
        try
        {
            File.WriteAllText("a.txt", "hello");
            File.WriteAllText("b.txt", "world 你好好");
            Scene.BuildAscii2Char(new[] { "a.txt", "b.txt" });
            Engine.Frame();
            // Building the tool logs a line holding the printable ASCII run from code 33 through
            // 126.
            Assert.Contains(new string(Enumerable.Range(33, 94).Select(i => (char)i).ToArray()), Out.Split('\n'));
            Host.Menu("ASCII2Char", "GetText");
            // GetText keeps each character once in first-seen order across both files, so "hello"
            // and "world 你好好" give "helowrd 你好", space included.
            Assert.Equal("helowrd 你好", File.ReadAllText("Assets/Editor/AllText.txt"));
        }
        finally { Directory.SetCurrentDirectory(cwd); }
    }

    [Fact]
    public void FacebookMenus_ShowEachResult_DeferredLinkOnMobileOnly()
    {
        var go = Scene.BuildFacebookMenus();
        var token = go.GetComponent<AccessTokenMenu>();
        var events = go.GetComponent<AppEvents>();
        var links = go.GetComponent<AppLinks>();
        Host.Click("Refresh Access Token");
        // Without an initialised Facebook SDK the token refresh reports an error status.
        Assert.StartsWith("Error - RefreshCurrentAccessToken", token.Status);
        Host.Click("Log FB App Event");
        Assert.Equal("Logged FB.AppEvent", events.Status);
        Assert.Equal("fb_mobile_achievement_unlocked", FB.events.Last());
        Host.Click("Fetch Deferred App Link");
        Assert.StartsWith("Error - FetchDeferredAppLinkData", links.Status);
        // On the Windows editor the deferred-link button reports the GetAppLink error, as the Get
        // App Link button does.
        Application.platform = RuntimePlatform.WindowsEditor;
        Host.Click("Get App Link");
        Assert.StartsWith("Error - GetAppLink", links.Status);
        Host.Click("Fetch Deferred App Link");
        Assert.StartsWith("Error - GetAppLink", links.Status);
        // The last status is also the last line of the on-screen log.
        Assert.Equal(links.Status, LogView.lines.Last());
    }
}
