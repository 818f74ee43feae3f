/*
 * Builds the game's scene in code. Build creates an inactive root named "Scene" and attaches the
 * GM object. It fills GM's fields with data assets registered in Resources, with prefab templates
 * parked under an inactive "Prefabs" object, and with enemy formations, audio clips and UI panels
 * whose buttons get their listeners as lambdas; it activates the root only at the end. The static
 * prefabs field is shared state: Build sets it before Shooter and Body run, because both parent
 * their objects under it. BuildFacebookMenus and BuildAscii2Char are the two other scenes, and
 * like Build each starts with Engine.Reset.
 */
using System;
using System.IO;
using System.Linq;
using Facebook.Unity.Example;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game's scene, built in code as the Unity editor would have saved it: every object and
/// reference the scripts use, the data assets and prefabs, and each button's calls. Art is blank.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Bullets get the mask 1 &lt;&lt; 8 = 256 from this value, which selects only layer 8, and the
    /// enemy prefab is put on layer 8.
    /// </summary>
    public const int enemyLayer = 8;
    /// <summary>
    /// Build sets this to the inactive "Prefabs" object. Its children are therefore never active in
    /// the hierarchy, so Host.Find does not return them and their components do not run as scene
    /// objects.
    /// </summary>
    static Transform prefabs;

    /// <summary>
    /// With ui set, the RectTransform is given at construction. SetParent with worldPositionStays
    /// false keeps the local position and scale, so a child placed later at a localPosition sits
    /// relative to its parent. A null parent leaves the object at the top level.
    /// </summary>
    static GameObject Obj(string name, Transform parent, bool active = true, bool ui = false)
    {
        var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.SetActive(active);
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Always passes ui = true, so every component added this way sits on an object with a
    /// RectTransform, even non-UI scripts such as ShooterUI or TaskManager rows.
    /// </summary>
    static T Add<T>(string name, Transform parent, bool active = true) where T : Component
    {
        return Obj(name, parent, active, true).AddComponent<T>();
    }

    static TextMeshProUGUI Label(string name, Transform parent, string text = "")
    {
        var label = Add<TextMeshProUGUI>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// The listeners are added in argument order. For example, "play" first hides StartPanel, then
    /// shows GamePanel, then calls GM.GameStart and last plays the click sound. Host.Tap fires them
    /// all through onClick.Invoke.
    /// </summary>
    static Button Btn(string name, Transform parent, params UnityAction[] calls)
    {
        var go = Obj(name, parent, true, true);
        go.AddComponent<Image>();
        var button = go.AddComponent<Button>();
        foreach (var call in calls) button.onClick.AddListener(call);
        return button;
    }

    /// <summary>
    /// The art is a blank 1x1 texture. Only the texture carries the given name, so the name is all
    /// that tells two sprites apart.
    /// </summary>
    static Sprite Spr(string name)
    {
        return Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), Vector2.zero);
    }

    /// <summary>
    /// The clip length in samples is seconds times the 44100 Hz rate, truncated by the cast. For
    /// example, 0.3 s gives 13230 mono samples.
    /// </summary>
    static AudioClip Clip(string name, float seconds)
    {
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    /// <summary>
    /// Pickups (items, coin, burst) pass trigger = true, while the enemy passes false and gets a
    /// solid collider. The renderer added here is the one Enemy.sr later points at.
    /// </summary>
    static T Body<T>(string name, Vector2 size, bool trigger) where T : Component
    {
        var go = Obj(name, prefabs);
        go.AddComponent<SpriteRenderer>().sprite = Spr(name);
        var box = go.AddComponent<BoxCollider2D>();
        box.size = size;
        box.isTrigger = trigger;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// ps.main is a module handle, so setting duration on the local copy writes through to the
    /// particle system, as Unity's modules do.
    /// </summary>
    static ParticleSystem Particles(GameObject go, float duration, bool playOnAwake = true)
    {
        var ps = go.AddComponent<ParticleSystem>();
        var main = ps.main;
        main.duration = duration;
        ps.playOnAwake = playOnAwake;
        return ps;
    }

    /// <summary>
    /// Spreads the events evenly so the last one lands at the clip's end, at length * (i + 1) /
    /// count. For example, FinalCoinsHint (0.1 s, two events) puts UpdateCoinsText at 0.05 and
    /// OnUpdateTextEnd at 0.1, and ScoreUP (0.2 s, one event) puts UpdateScoreText at 0.2.
    /// </summary>
    static Animator Anim(GameObject go, string clip, float length, params string[] events)
    {
        var anim = go.AddComponent<Animator>();
        anim.clips.Add(new AnimationClip
        {
            name = clip,
            length = length,
            events = events.Select((e, i) => new AnimationEvent { functionName = e, time = length * (i + 1) / events.Length }).ToArray()
        });
        return anim;
    }

    /// <summary>
    /// Builds tank template i under prefabs with its Player script disabled. It holds two fire
    /// groups, with one point and with three points.
    /// </summary>
    static GameObject Shooter(int i)
    {
        var go = Obj("Shooter" + i, prefabs);
        go.AddComponent<SpriteRenderer>().sprite = Spr("tank" + i);
        var player = go.AddComponent<Player>();
        player.enabled = false;
        player.moveSpeed = 3;
        player.pixelW = 1;
        player.rigidbody2d = go.AddComponent<Rigidbody2D>();
        player.myCollider = go.AddComponent<BoxCollider2D>();
        player.damageHelper = Obj("damageHelper", go.transform).transform;
        var hint = Obj("ItemHint", go.transform);
        player.itemHint = hint.AddComponent<ItemHint>();
        player.itemHint.sr = hint.AddComponent<SpriteRenderer>();
        player.itemHint.sr.enabled = false;
        player.itemHint.enabled = false;
        player.fireHandlerGroups = new[] { 1, 3 }.Select(n =>
        {
            var group = Obj("Fire" + n, go.transform).AddComponent<FireHandlerGroup>();
            group.firePoints = Enumerable.Range(0, n).Select(k =>
            {
                var point = Obj("point" + k, group.transform).transform;
                // Points are centred on x = 0 and spaced 0.4 apart, 0.6 above the tank. For n = 3,
                // k = 0, 1, 2 give x = -0.4, 0 and 0.4; for n = 1 the single point gets x = 0.
                point.localPosition = new Vector3((k - (n - 1) / 2f) * 0.4f, 0.6f);
                return point;
            }).ToArray();
            return group;
        }).ToArray();
        // Only tank 14, the special offer's tank, gets the helper, with coins and score
        // multipliers of 2.
        if (i == 14)
        {
            var helper = go.AddComponent<ShooterLoadHelper>();
            helper.coinsMul = 2;
            helper.scoreMul = 2;
        }
        return go;
    }

    /// <summary>A shop slot: its toggle, the upgrade part shown once unlocked, and the lock mask over it.</summary>
    static ShooterUI Slot(string kind, int i, Transform parent, ToggleGroup group, bool unlockable)
    {
        // Capitalises the kind for object names: kind "tank" with i = 3 gives "Tank3", so the slot
        // is "slotTank3", its toggle "tank3" and its upgrade button "upTank3".
        string n = char.ToUpper(kind[0]) + kind.Substring(1) + i;
        var ui = Add<ShooterUI>("slot" + n, parent);
        var t = ui.transform;
        ui.toogle = Add<Toggle>(kind + i, t);
        ui.toogle.group = group;
        ui.image = ui.toogle.gameObject.AddComponent<Image>();
        // Each list's toggles share one ToggleGroup, so turning one on turns the others in that
        // list off, as Unity's ToggleGroup does. Host.Tap turns a toggle on by setting isOn.
        if (kind == "tank") ui.toogle.onValueChanged.AddListener(ui.ChangeShooter);
        else ui.toogle.onValueChanged.AddListener(ui.ChangeBall);
        // The upgrade part starts inactive, so its upgrade button, price, stars and slider are not
        // found by Host.Find until something activates it.
        ui.unLockObject = Obj(n + "Unlocked", t, false, true);
        var u = ui.unLockObject.transform;
        if (i != 13 || kind != "tank")
        {
            // The try-out tank always plays at the top level, so its slot has no upgrade.
            ui.button = Btn("up" + n, u, kind == "tank" ? (UnityAction)ui.ShooterUP : ui.BallUP, () => GM.Instance.PlayLevelUp());
            ui.prices = Label("price" + n, u);
        }
        // Five stars, the same count as the five entries in each tank's fireSpeedInfoArray and
        // each ball's atkInfoList.
        ui.lvImage = Enumerable.Range(0, 5).Select(k => Add<Image>("star" + k, u)).ToArray();
        ui.slider = Add<Slider>("level" + n, u);
        ui.maskObject = Obj("mask", t, true, true);
        // Tanks 0–11 and all four balls get an unlock button and price label inside their mask.
        // Tanks 12–14 get none; instead Build puts an UnlockByRewardAds, a TryOutShooter or the
        // special offer's button on them.
        if (unlockable)
        {
            ui.unLockButton = Btn("unlock" + n, ui.maskObject.transform, kind == "tank" ? (UnityAction)ui.UnlockShooter : ui.UnlockBall);
            ui.unlockPricesText = Label("unlockPrice" + n, ui.maskObject.transform);
        }
        return ui;
    }

    /// <summary>
    /// The GroupConfig lives on the template object whose children are the rows' points. Each row
    /// array becomes one GroupElementRowConfig, in argument order.
    /// </summary>
    static GroupConfig Group(Transform template, float height, params GroupElementConfig[][] rows)
    {
        var group = template.gameObject.AddComponent<GroupConfig>();
        group.height = height;
        group.rows = rows.Select(r => new GroupElementRowConfig { row = r }).ToArray();
        return group;
    }

    static GroupElementConfig[] Row(Transform group, float y, int odds, bool isEnemy = true)
    {
        // Every row has five points at x = -4, -2, 0, 2 and 4, all with the same odds and enemy
        // flag. Callers then change single elements by index, so index 3 is x = 2.
        return new[] { -4f, -2f, 0f, 2f, 4f }.Select(x =>
        {
            var point = Obj("point", group).transform;
            point.localPosition = new Vector3(x, y);
            return new GroupElementConfig { point = point, odds = odds, isEnemy = isEnemy };
        }).ToArray();
    }

    /// <summary>Builds the scene and starts it; the first frame runs GM.Start.</summary>
    public static GM Build()
    {
        Engine.Reset();
        var root = new GameObject("Scene");
        root.SetActive(false);
        var R = root.transform;
        var gm = Obj("GM", R).AddComponent<GM>();
        var camera = Obj("Main Camera", R).AddComponent<Camera>();
        // The MainCamera tag is what Unity's Camera.main looks for. Placing the camera at z = -10
        // keeps the 2D world at z = 0 in front of it.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        gm.cameraMove = camera.gameObject.AddComponent<CameraMove>();
        gm.cameraMove.moveSpeed = 3;
        gm.cameraMove.enabled = false;
        prefabs = Obj("Prefabs", R, false).transform;

        // ---------------- data and prefabs ----------------
        gm.shooterDataList = new ShooterData[15];
        for (int i = 0; i != 15; i++)
        {
            var data = ScriptableObject.CreateInstance<ShooterData>();
            data.name = "SD_Shooter" + i;
            data.prefabs = Shooter(i);
            data.touchMoveSpeed = 270;
            // Tanks 12–14 cost 0 because they are unlocked otherwise. Other tanks cost 100 per
            // index, so tank 0 is free and tank 5 costs 500.
            data.prices = i >= 12 ? 0 : 100 * i;
            data.sprite = Spr("tank" + i);
            // Fire speed grows by 0.2 per tank and by 1 per level. For example, tank 5 at level 2
            // gets 3 + 1 + 2 = 6, with an upgrade price of 200.
            data.fireSpeedInfoArray = Enumerable.Range(0, 5).Select(lv => new ShooterData.FireSpeedInfo { speed = 3 + 0.2f * i + lv, prices = 100 * lv }).ToArray();
            // Registered under its asset name, such as "SD_Shooter5", so it can be loaded from
            // Resources by that name.
            Resources.Register(data.name, data);
        }
        gm.ballDataList = Enumerable.Range(0, 4).Select(j =>
        {
            var data = ScriptableObject.CreateInstance<BallData>();
            data.name = "BD_Ball" + j;
            // Attack grows by 1 per ball and per level. For example, ball 2 at level 3 gets 2 + 2
            // + 3 = 7, priced 450. A ball itself costs 300 per index, so ball 0 is free.
            data.atkInfoList = Enumerable.Range(0, 5).Select(lv => new BallData.AtkInfo { atk = 2 + j + lv, prices = 150 * lv }).ToArray();
            var bullet = Obj("Ball" + j, prefabs).AddComponent<Bullet>();
            bullet.gameObject.AddComponent<SpriteRenderer>().sprite = Spr("ball" + j);
            bullet.speed = 20;
            bullet.layerMask = 1 << enemyLayer;
            bullet.destroyDistance = 12;
            data.prefab = bullet.gameObject;
            data.hitEffect = Obj("HitEffect" + j, prefabs);
            data.hitEffect.AddComponent<BallHitEffect>().ps = Particles(data.hitEffect, 0.3f);
            data.sprite = Spr("ball" + j);
            data.prices = 300 * j;
            return data;
        }).ToArray();
        gm.boomEffectPrefab = Obj("Boom", prefabs);
        Particles(gm.boomEffectPrefab, 0.5f);
        gm.boomEffectPrefab.AddComponent<BoomEffect>();
        var colors = new[] { Color.red, Color.green, Color.blue };
        // Three item templates with ids 0–2, coloured red, green and blue in that order, all
        // triggers of size 1x1.
        gm.itemPrefabs = Enumerable.Range(0, 3).Select(k =>
        {
            var item = Body<Item>("Item" + k, Vector2.one, true);
            item.id = k;
            item.color = colors[k];
            return item.gameObject;
        }).ToArray();
        var coins = Body<Coins>("Coin", new Vector2(0.6f, 0.6f), true);
        coins.destoryDistance = 10;
        gm.coinsPrefab = coins.gameObject;
        var burst = Body<HyperEnergyBurst>("HyperEnergyBurst", Vector2.one, true);
        burst.time = 3;
        burst.destoryDistance = 10;
        gm.hyperEnergyBurstPrefab = burst.gameObject;
        gm.normalEnemySpr = Spr("enemy");
        // The enemy is the one solid body. Its tag and its layer 8 are what the bullets' layer
        // mask is built to match.
        var enemy = Body<Enemy>("Enemy", Vector2.one, false);
        enemy.tag = "Enemy";
        enemy.gameObject.layer = enemyLayer;
        enemy.sr = enemy.GetComponent<SpriteRenderer>();
        enemy.invincibleSpr = Spr("invincibleEnemy");
        enemy.pingPongMove = enemy.gameObject.AddComponent<PingPongMove>();
        enemy.pingPongMove.enabled = false;
        gm.enemyPrefab = enemy.gameObject;
        // The localization object sits under prefabs but is registered in Resources by name, with
        // one font per language: English and simplified Chinese.
        var localization = Obj("SimpleLocalization", prefabs).AddComponent<SimpleLocalization>();
        localization.fontList = new[] { SystemLanguage.English, SystemLanguage.ChineseSimplified }.Select(l =>
            new SimpleLocalization.FontInfo { Language = l, font = new TMP_FontAsset { name = "Font" + l } }).ToList();
        Resources.Register("SimpleLocalization", localization.gameObject);

        // ---------------- world ----------------
        var G = gm.transform;
        // These world markers start hidden under GM. PlayerBoom keeps its particles from playing
        // on awake.
        gm.attachedStar = Obj("Star", G, false);
        gm.bombObject = Obj("BombMark", G, false);
        gm.hyperEnergyBustHint = Obj("BurstHint", G, false);
        gm.psPlayerBoom = Particles(Obj("PlayerBoom", G), 1, false);
        gm.enemyBaseHP = 5;
        gm.enemyGroupManager = Obj("EnemyGroupManager", R).AddComponent<EnemyGroupManager>();
        gm.enemyGroupManager.enabled = false;
        gm.enemyGroupManager.spawnDistance = 14;
        // Groups is inactive, so the formation templates and their points stay out of the active
        // scene.
        var groups = Obj("Groups", gm.enemyGroupManager.transform, false).transform;
        var g0 = Obj("Group0", groups).transform;
        var g1 = Obj("Group1", groups).transform;
        var g2 = Obj("Group2", groups).transform;
        var row0 = Row(g0, 0, 70);
        // Group 0: each slot appears with odds 70, except element 3 (x = 2), which always appears
        // and carries the star.
        row0[3].odds = 100;
        row0[3].attached = AttachedElement.Star;
        var row1 = Row(g1, 0, 60);
        // Group 1: element 2 (x = 0) always appears and is invincible; element 3 (x = 2) is
        // invincible too and moves with a PingPongMove on its point.
        row1[2].odds = 100;
        row1[2].invincible = true;
        row1[3].invincible = true;
        row1[3].move = row1[3].point.gameObject.AddComponent<PingPongMove>();
        var row2 = Row(g2, 2, 80);
        row2[1].odds = 100;
        row2[1].attached = AttachedElement.Bomb;
        gm.enemyGroupManager.groupConfigs = new[]
        {
            Group(g0, 8, row0), Group(g1, 8, row1), Group(g2, 8, Row(g2, 0, 100, false), row2)
        };
        var audio = Obj("Audio", R);
        gm.audioSourcePool = audio.AddComponent<AudioSourcePool>();
        // The pool is given four sources.
        gm.audioSourcePool.count = 4;
        gm.clip_eatItem = Clip("eatItem", 0.3f);
        gm.clip_eatCoins = Clip("eatCoins", 0.2f);
        gm.clip_gameOver = Clip("gameOver", 1);
        gm.clip_gameStart = Clip("gameStart", 1);
        gm.clip_Fire = Clip("fire", 0.1f);
        gm.clip_clickButton = Clip("click", 0.1f);
        gm.clip_openTaskPanel = Clip("openTasks", 0.3f);
        gm.clip_openStore = Clip("openStore", 0.3f);
        gm.clip_star = Clip("star", 1);
        gm.clip_DestroyEnemy = Clip("destroyEnemy", 0.3f);
        gm.clip_hitEnemyClip = Clip("hitEnemy", 0.1f);
        gm.clip_levelUp = Clip("levelUp", 0.5f);
        Obj("AppsFlyer", R).AddComponent<AppsFlyerSetup>();
        Obj("QuitByEscape", R).AddComponent<QuitByEscape>();
        gm.adsManager = Obj("AdsManager", R).AddComponent<AdsManager>();

        // ---------------- UI ----------------
        var canvas = Obj("Canvas", R, true, true).transform;
        var startPanel = Obj("StartPanel", canvas, true, true);
        var gamePanel = Obj("GamePanel", canvas, false, true);
        var gameOverPanel = Obj("GameOverPanel", canvas, false, true);
        var shopPanel = Obj("ShopPanel", canvas, false, true);
        var taskPanel = Obj("TaskPanel", canvas, false, true);
        var dailyPanel = Obj("DailyPanel", canvas, false, true);
        var offerPanel = Obj("OfferPanel", canvas, false, true);
        var bonusPanel = Add<BonusPanel>("BonusPanel", canvas, false);
        var S = startPanel.transform;

        var msgBox = Add<MessageBoxController>("MessageBoxController", canvas);
        msgBox.panel = Obj("MessageBox", msgBox.transform, false, true);
        msgBox.title = Label("msgTitle", msgBox.panel.transform);
        msgBox.text = Label("msgText", msgBox.panel.transform);
        // The close button hides only the box's panel, which starts hidden; the controller object
        // itself stays active.
        Btn("closeMsg", msgBox.panel.transform, () => msgBox.panel.SetActive(false));
        gm.playerCenter = Obj("PlayerCenter", R).AddComponent<PlayerCenter>();
        gm.playerCenter.msgBox = msgBox;

        // start panel
        var top = Obj("TopBar", S, true, true).GetComponent<RectTransform>();
        // The top bar is the only rect in this array.
        gm.rect4ExternScreen = new[] { top };
        gm.coins_startPanel = Label("coins", top);
        gm.maxScore = Label("best", top);
        Localized("playLabel", Btn("play", S, () => startPanel.SetActive(false), () => gamePanel.SetActive(true), gm.GameStart, gm.PlayClickButtonClip).transform, "play");
        Localized("shopLabel", Btn("shop", S, () => startPanel.SetActive(false), () => shopPanel.SetActive(true), gm.PlayOpenStorePanel, gm.LogEvent_OpenStore).transform, "shop");
        var tasksButton = Btn("tasks", S, () => taskPanel.SetActive(true), gm.PlayOpenTaskPanelClip);
        Localized("tasksLabel", tasksButton.transform, "tasks");
        Localized("dailyLabel", Btn("daily", S, () => dailyPanel.SetActive(true)).transform, "daily");
        Btn("leaderboard", S, gm.playerCenter.ShowLeaderboard);
        var share = Obj("ShareSDK", R);
        share.AddComponent<cn.sharesdk.unity3d.ShareSDK>();
        var shareManager = share.AddComponent<ShareSDKManager>();
        shareManager.shareButton = Btn("share", S, shareManager.OnClickShareButton).gameObject;
        // The pinxing listener can only be added after Btn returns, because the component is
        // created on the button's object. It therefore runs after OpenAppStore.
        var rate = Btn("rate", S, gm.OpenAppStore).gameObject.AddComponent<pinxing>();
        rate.GetComponent<Button>().onClick.AddListener(rate.OnClickButton);
        rate.animTagrt = Obj("rateHint", rate.transform, true, true);
        var scale = rate.animTagrt.AddComponent<ScaleAnim>();
        scale.form = Vector3.one;
        // The hint pulses between normal size and 1.2 times that size, at speed 3.
        scale.to = Vector3.one * 1.2f;
        scale.speed = 3;
        var offerButton = Btn("offer", S, () => offerPanel.SetActive(true));
        gm.removeAdsButton = Btn("removeAds", S, Unpaid);

        // game panel
        var P = gamePanel.transform;
        var scoreLabel = Label("score", P, "0");
        gm.m_score = scoreLabel.gameObject.AddComponent<Score>();
        gm.m_score.scoreText = scoreLabel;
        // The score's one animation event, UpdateScoreText, fires at the clip's end at 0.2 s. The
        // coins label below is set up the same way.
        gm.m_score.anim = Anim(scoreLabel.gameObject, "ScoreUP", 0.2f, "UpdateScoreText");
        var coinsLabel = Label("roundCoins", P, "0");
        gm.m_coinsCount = coinsLabel.gameObject.AddComponent<CoinsCount>();
        gm.m_coinsCount.coinsText = coinsLabel;
        gm.m_coinsCount.anim = Anim(coinsLabel.gameObject, "CoinsUP", 0.2f, "UpdateCoinsText");
        gm.maxScoreGamePanel = Label("gameBest", P);
        // The bombs count label is a child of the bomb button.
        gm.bombButton = Btn("bomb", P, gm.OnClockBombButton2);
        gm.bombText = Label("bombs", gm.bombButton.transform);
        gm.newScoreHint = Obj("newBest", P, false, true);
        Label("newBestLabel", gm.newScoreHint.transform, "New Best!");
        gm.perfectAnim = Add<PerfectAnimController>("Perfect", P);
        gm.perfectAnim.panel = Obj("perfectPanel", gm.perfectAnim.transform, false, true);
        gm.perfectAnim.text = Label("perfect", gm.perfectAnim.panel.transform);

        // game over panel: the countdown to continue, then the round's result
        gm.gameOverPanel = gameOverPanel;
        var O = gameOverPanel.transform;
        // The continue view starts active and the result view hidden. The countdown's end and the
        // skip button both run showResult.
        var continuePanel = Add<ContinuePanel>("ContinueView", O);
        var resultView = Obj("ResultView", O, false, true);
        var doubleAnim = resultView.AddComponent<DoubleCoinsAnim>();
        UnityAction showResult = () =>
        {
            continuePanel.gameObject.SetActive(false);
            resultView.SetActive(true);
            doubleAnim.text.text = gm.m_coinsCount.value.ToString();
        };
        continuePanel.time = 5;
        continuePanel.animSpeed = 6;
        continuePanel.progress = Add<Image>("countdown", continuePanel.transform);
        continuePanel.continueButton = Btn("continue", continuePanel.transform, gm.adsManager.ContinueByRewardAd);
        // Gating adds a component that watches the ads manager and this button.
        AdGated(continuePanel.continueButton, gm.adsManager);
        continuePanel.skipgo = Btn("skip", continuePanel.transform, showResult).gameObject;
        continuePanel.countEndEvent.AddListener(showResult);
        gm.adsManager.continuePanel = continuePanel;
        doubleAnim.text = Label("finalCoins", resultView.transform);
        doubleAnim.interval = 0.05f;
        doubleAnim.anim = Anim(resultView, "FinalCoinsHint", 0.1f, "UpdateCoinsText", "OnUpdateTextEnd");
        doubleAnim.audioSource = resultView.AddComponent<AudioSource>();
        doubleAnim.audioSource.clip = gm.clip_eatCoins;
        doubleAnim.audioSource.loop = true;
        gm.adsManager.doubleCoinsAnim = doubleAnim;
        Button doubleButton = null;
        // The variable is declared first so the lambda can capture it. By the time the lambda runs
        // on a click, it holds this button, which then disables itself.
        doubleButton = Btn("double", resultView.transform, gm.adsManager.DoubleCoinsByRewardAd, () => doubleButton.interactable = false);
        AdGated(doubleButton, gm.adsManager);
        // Returns to the start screen and also reactivates ContinueView and hides ResultView, so
        // the next game over starts with the countdown again.
        Btn("home", resultView.transform, gm.OnEnterStartPanel, () => gm.CheckIns("GameOver"), () => gameOverPanel.SetActive(false),
            () => gamePanel.SetActive(false), () => startPanel.SetActive(true), () => resultView.SetActive(false), () => continuePanel.gameObject.SetActive(true));

        // shop
        var shop = gm.shooterPanel = shopPanel.AddComponent<ShooterPanel>();
        var H = shopPanel.transform;
        shop.coinsText = Label("shopCoins", H);
        shop.storeBombText = Label("shopBombs", H);
        shop.bombPrices = 100;
        shop.star = Spr("star");
        shop.buyBombButton = Btn("buyBomb", H, shop.BuyBomb);
        // Five bombs cost bombPrices × 5 = 500 coins, charged after the bombs are added.
        shop.buyBomb5Button = Btn("buyBomb5", H, () => shop.AddBoomb(5), () => shop.UseCoins(shop.bombPrices * 5), gm.LogEvent_BuyBomb5);
        Btn("closeShop", H, () => shopPanel.SetActive(false), () => startPanel.SetActive(true));
        shop.shooterContentTransf = Obj("Tanks", H, true, true).transform;
        shop.ballContentTransf = Obj("Balls", H, true, true).transform;
        var tankGroup = shop.shooterContentTransf.gameObject.AddComponent<ToggleGroup>();
        var ballGroup = shop.ballContentTransf.gameObject.AddComponent<ToggleGroup>();
        shop.shooterUIArray = Enumerable.Range(0, 15).Select(i => Slot("tank", i, shop.shooterContentTransf, tankGroup, i < 12)).ToArray();
        shop.ballUIArray = Enumerable.Range(0, 4).Select(j => Slot("ball", j, shop.ballContentTransf, ballGroup, true)).ToArray();
        // Placed inside tank 12's mask, so it stays tappable while the mask covers the toggle.
        var byAds = Add<UnlockByRewardAds>("adsTank12", shop.shooterUIArray[12].maskObject.transform);
        byAds.shooterUI = shop.shooterUIArray[12];
        byAds.text = byAds.gameObject.AddComponent<TextMeshProUGUI>();
        // Added to slot 13 after the mask, so it is not a child of the mask. Its button field is
        // the slot's toggle image, which is greyed with disabledColor.
        var tryOut = Add<TryOutShooter>("tryOutTank13", shop.shooterUIArray[13].transform);
        tryOut.maxTimes = 3;
        tryOut.shooterUI = shop.shooterUIArray[13];
        tryOut.text = tryOut.gameObject.AddComponent<TextMeshProUGUI>();
        tryOut.button = shop.shooterUIArray[13].image;
        tryOut.disabledColor = Color.gray;

        // special offer: tank 14 for a limited time from the first launch
        var offer = Add<SpecialOffer>("SpecialOffer", S);
        // The offer runs for 48 hours.
        offer.hours = 48;
        offer.btn = offerButton.gameObject;
        offer.textTimeCount = new[] { Label("offerTime", offer.transform) };
        var slot14 = shop.shooterUIArray[14];
        // The offer's tank heads the list while the offer runs.
        foreach (var slot in shop.shooterUIArray.Take(14)) slot.transform.SetAsLastSibling();
        offer.shooterUI = slot14.transform;
        // The offer's label and button sit in tank 14's mask, which covers that slot's toggle.
        offer.textMesh_StoreLabel = Label("offerLabelTank14", slot14.maskObject.transform, "Special Offer");
        offer.btn_showSpacialPanel = Btn("offerTank14", slot14.maskObject.transform, () => shopPanel.SetActive(false), () => offerPanel.SetActive(true));
        offer.onPurchaseCompleteEvent.AddListener(gm.OnPurchaseComplete_Package_skin14_1);
        offer.onPurchaseCompleteEvent.AddListener(() => offerPanel.SetActive(false));
        Label("offerText", offerPanel.transform, "Tank 14 + 1000 coins + 3 bombs");
        // The offer's buy button only logs, so nothing in this scene completes the purchase.
        Btn("buyOffer", offerPanel.transform, Unpaid);
        Btn("closeOffer", offerPanel.transform, () => offerPanel.SetActive(false), () => startPanel.SetActive(true));

        // tasks and bonus
        var tm = gm.taskManager = taskPanel.AddComponent<TaskManager>();
        tm.unfinishedHint = Spr("unfinished");
        tm.finishedHint = Spr("finished");
        tm.buttonSprite = Spr("tasksButton");
        tm.finishSprite = Spr("tasksButtonFinished");
        tm.buttonImage = tasksButton.GetComponent<Image>();
        // The tasks button starts with the unfinished sprite; the finished one is held for
        // TaskManager to swap in.
        tm.buttonImage.sprite = tm.buttonSprite;
        tm.redDotImage = Add<Image>("tasksRedDot", tasksButton.transform);
        tm.bonusPanel = bonusPanel;
        // PlayOnce needs 1 play and pays 100 coins. UseTank1 needs 3 plays with tank 1 and pays
        // 200. DailyLogin needs 1 and is also handed to DailyReward.
        var playOnce = TaskRow<Task_PlayOnce>(taskPanel.transform, "PlayOnce", 1);
        playOnce.bonusCoins = 100;
        var useTank = TaskRow<Task_UseTankPlay>(taskPanel.transform, "UseTank1", 3);
        useTank.targetTankID = 1;
        useTank.bonusCoins = 200;
        var login = TaskRow<Task_DailyLogin>(taskPanel.transform, "DailyLogin", 1);
        tm.taskList.AddRange(new Task[] { playOnce, useTank, login });
        var viewed = taskPanel.AddComponent<CallByEnabled>();
        // The listeners are added after taskList is filled, so all three tasks' ClickTask are
        // wired, in list order.
        foreach (var task in tm.taskList) viewed.enableEvent.AddListener(task.ClickTask);
        Btn("closeTasks", taskPanel.transform, () => taskPanel.SetActive(false));
        var B = bonusPanel.transform;
        bonusPanel.valueText = Label("bonusValue", B);
        bonusPanel.textMesh_Label = Label("bonusLabel", B);
        bonusPanel.bombsSpr = Spr("bombs");
        bonusPanel.coinsSpr = Spr("coins");
        bonusPanel.image = Add<Image>("bonusImage", B);
        bonusPanel.btn_collectx1 = Btn("collect", B, () => bonusPanel.gameObject.SetActive(false));
        bonusPanel.btn_collectx2 = Btn("collectX2", B, gm.adsManager.DoubleBonusByRewardAd, () => bonusPanel.gameObject.SetActive(false));
        // Collect ×2 starts hidden on top of being ad-gated, so only a direct activation shows it.
        bonusPanel.btn_collectx2.gameObject.SetActive(false);
        AdGated(bonusPanel.btn_collectx2, gm.adsManager);
        Btn("closeBonus", B, () => bonusPanel.gameObject.SetActive(false));

        // daily reward
        var daily = dailyPanel.AddComponent<DailyReward>();
        daily.panel = dailyPanel;
        daily.loginTask = login;
        var days = Obj("Days", dailyPanel.transform, true, true).transform;
        daily.days = Enumerable.Range(1, 7).Select(d =>
        {
            var day = Add<DailyRewardUI>("day" + d, days);
            // Day 7 gives SHOOTER with value 11, day 4 gives one bomb, and every other day gives
            // 50 coins per day number: 50, 100, 150, 250 and 300. The label shows the enum name
            // and the value, as in "COINS 50".
            day.rewardType = d == 7 ? BonusType.SHOOTER : d == 4 ? BonusType.BOMBS : BonusType.COINS;
            day.value = d == 7 ? 11 : d == 4 ? 1 : 50 * d;
            Label("rewardDay" + d, day.transform, day.rewardType + " " + day.value);
            day.outline = Obj("outlineDay" + d, day.transform, false, true);
            day.claim = Obj("claimableDay" + d, day.transform, false, true);
            day.dailyRewardBG = day.GetComponent<RectTransform>();
            day.glowAnimTransf = Obj("glowDay" + d, day.transform, true, true).transform;
            day.glowAnimTransf.gameObject.AddComponent<RotateTransf>().speed = 90;
            // d is the Select lambda's own parameter, so each day's button logs its own day
            // number.
            day.button = Btn("claimDay" + d, day.transform, day.GetReward, () => gm.LogEvent_LoginReward(d));
            return day;
        }).ToArray();
        Btn("closeDaily", dailyPanel.transform, () => dailyPanel.SetActive(false));

        // Both Init calls are registered before the root is activated.
        gm.callByInit.AddListener(tryOut.Init);
        gm.callByInit.AddListener(daily.Init);
        // Activating the root wakes every component at once with all of its fields set. Host runs
        // GM.Start on the first frame.
        root.SetActive(true);
        return gm;
    }

    /// <summary>
    /// The claim button starts with no listeners and is not interactable. Progress and bar fields
    /// are set here; the bonus values are set by the callers.
    /// </summary>
    static T TaskRow<T>(Transform parent, string name, int target) where T : Task
    {
        var task = Add<T>("Task" + name, parent);
        task.targetProgress = target;
        task.bonusButton = Btn("claim" + name, task.transform);
        task.bonusButton.interactable = false;
        task.progressBar = Add<Slider>("bar" + name, task.transform);
        task.progressText = Label("progress" + name, task.transform);
        task.finishHint = Add<Image>("hint" + name, task.transform);
        return task;
    }

    /// <summary>A rewarded-ad button, interactable only while an ad is ready or ads are removed.</summary>
    static void AdGated(Button button, AdsManager adsManager)
    {
        var adReady = button.gameObject.AddComponent<ActiveByRewardAdLoaded>();
        adReady.adsManager = adsManager;
        adReady.button = button;
    }

    /// <summary>A store button: purchases are unpaid here, so no purchase happens.</summary>
    static void Unpaid()
    {
        Debug.Log("[IAP] the store is unpaid here: no purchase");
    }

    static void Localized(string name, Transform parent, string key)
    {
        // Only the key is set; the label's text is left to LocalizationText.
        Add<LocalizationText>(name, parent).key = key;
    }

    /// <summary>The Facebook SDK's example scene: one object with its menus.</summary>
    public static GameObject BuildFacebookMenus()
    {
        // There is no root and no Canvas here; the three menu components share one top-level
        // object.
        Engine.Reset();
        var menus = new GameObject("FacebookMenus");
        menus.AddComponent<AccessTokenMenu>();
        menus.AddComponent<AppEvents>();
        menus.AddComponent<AppLinks>();
        return menus;
    }

    /// <summary>An editor scene: ASCII2Char over the given text files, run in a project folder that has Assets/Editor.</summary>
    public static ASCII2Char BuildAscii2Char(string[] files)
    {
        Engine.Reset();
        // The directory is created relative to the current directory, and CreateDirectory leaves
        // an existing one as it is.
        Directory.CreateDirectory("Assets/Editor");
        var ascii = new GameObject("ASCII2Char").AddComponent<ASCII2Char>();
        // Makes one TextAsset per file, in argument order. File.ReadAllText throws if a file
        // cannot be read, which ends the build.
        ascii.textList = files.Select(f => new TextAsset(File.ReadAllText(f))).ToList();
        return ascii;
    }
}
