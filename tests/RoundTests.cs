using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests : GameTest
{
    [Fact]
    public void LaunchLoadsSavedProgressAndShowsIt()
    {
        // The keys are seeded before Launch so that the new scene loads them as this player's
        // saved progress.
        PlayerPrefs.SetInt("Coins", 700);
        PlayerPrefs.SetInt("SCORE", 42);
        PlayerPrefs.SetInt("SHOOTER_ID", 3);
        PlayerPrefs.SetInt("SHOOTER_UNLOCK_3", 1);
        PlayerPrefs.SetInt("SHOOTER_LV_3", 2);
        PlayerPrefs.SetInt("BALL_ID", 1);
        PlayerPrefs.SetInt("BALL_UNLOCK_1", 1);
        PlayerPrefs.SetInt("TaskPlayOnce", 1);
        PlayerPrefs.SetString("DAILY_REWARD_DATE", System.DateTime.Now.ToString("yyyyMMdd"));
        PlayerPrefs.SetInt("DAILY_REWARD_DAY", 0);
        Launch();
        Assert.Equal("700", Text("coins"));
        Assert.Equal("42", Text("best"));
        Assert.Equal("Shooter3(Clone)", gm.player.name);
        // The level-2 shooter 3 is expected to fire at 5.6, compared to three decimals because the
        // value is a float.
        Assert.Equal(5.6f, gm.player.basefireSpeed, 3);
        // Only the saved and unlocked shooter 3 has its toggle on and no mask, while shooter 4,
        // which nothing unlocks, keeps its mask.
        Assert.True(gm.shooterPanel.shooterUIArray[3].toogle.isOn);
        Assert.Null(gm.shooterPanel.shooterUIArray[3].maskObject);
        Assert.NotNull(gm.shooterPanel.shooterUIArray[4].maskObject);
        // The saved BALL_ID picks the bullet prefab, so the first allocated bullet is a clone of
        // Ball1.
        Assert.Equal("Ball1(Clone)", gm.bulletPool.Allocate().name);
        // TaskPlayOnce restores a progress of 1 on the first task.
        Assert.Equal(1, gm.taskManager.taskList[0].nowProgress);
        Assert.True(Active("play"));
    }

    [Fact]
    public void RoundClimbsFiresScoresCollectsCoinsAndEndsInGameOver()
    {
        Launch();
        Host.Tap("play");
        Assert.Equal(GameState.Playing, gm.gameState);
        Host.Wait(1);
        // After a second of play the player has climbed above -4, and every enemy spawned so far
        // is above the player.
        Assert.True(gm.player.transform.position.y > -4);
        Assert.NotEmpty(Enemies);
        Assert.All(Enemies, e => Assert.True(e.transform.position.y > gm.player.transform.position.y));
        // This waits at most thirty one-second steps for both a point and a coin. If the round
        // ends first, continue is tapped so that play resumes and the loop can go on.
        for (int i = 0; i < 30 && !(gm.Score > 0 && gm.m_coinsCount.value > 0); i++)
        {
            if (gm.gameOverPanel.activeSelf) Host.Tap("continue");
            Host.Wait(1);
        }
        Assert.True(gm.Score > 0 && gm.m_coinsCount.value > 0);
        Assert.True(WaitFor(() => gm.gameOverPanel.activeSelf, 60));
        Assert.Equal(GameState.GameOver, gm.gameState);
        // The short wait gives the game-over panel time to fill in its score and coin texts before
        // they are compared.
        Host.Wait(0.3f);
        Assert.Equal(gm.Score.ToString(), Text("score"));
        Assert.Equal(gm.m_coinsCount.value.ToString(), Text("roundCoins"));
        Assert.True(Logged("Play"));
    }

    [Fact]
    public void EnemyHpGrowsWithHeightAndDamageScoresAtMostTheHpLeft()
    {
        Launch();
        Host.Tap("play");
        // With the camera at height 100, the expected enemy hp is 10, and the enemy spawned at 120
        // by groupConfigs[2] is the last active one.
        Camera.main.transform.position = new Vector3(0, 100, -10);
        Assert.Equal(10, gm.enemyHP);
        gm.enemyGroupManager.groupConfigs[2].Create(120);
        var enemy = Enemies.Last();
        Assert.Equal(10, enemy.hp);
        int score = gm.Score;
        // 4 damage and then 100 damage on 10 hp add exactly 10 to the score, because the second
        // hit counts only the 6 hp that are left.
        enemy.AddDamage(4);
        enemy.AddDamage(100);
        Assert.Equal(score + 10, gm.Score);
        Assert.False(enemy.gameObject.activeSelf);
        // The dead enemy is hidden, and a coin appears at the same position.
        Assert.Contains(gm.coinsPool.GetActiveObjects(), c => c.transform.position == enemy.transform.position);
        // An invincible enemy keeps its 5 hp under 3 damage and adds no score.
        var invincible = gm.enemyPool.Allocate();
        invincible.hp = 5;
        invincible.invincible = true;
        invincible.AddDamage(3);
        Assert.Equal(5, invincible.hp);
        Assert.Equal(score + 10, gm.Score);
    }

    [Fact]
    public void BombKillsEveryEnemyScoresTheirHpAndIsUsedUp()
    {
        PlayerPrefs.SetInt("BOMB_NUM", 1);
        Launch();
        Host.Tap("play");
        Assert.Equal("1", Text("bombs"));
        // This waits up to five seconds for more than two enemies, so the bomb has several to
        // clear.
        Assert.True(WaitFor(() => Enemies.Length > 2, 5));
        // The expected gain is the hp of the enemies that are not invincible. For example, enemies
        // of 4 hp and 6 hp plus an invincible one give 10 points and show "10" in the perfect
        // label, yet all three are removed.
        int hp = Enemies.Where(e => !e.invincible).Sum(e => e.hp);
        int score = gm.Score;
        Host.Tap("bomb");
        Assert.Empty(Enemies);
        Assert.Equal(score + hp, gm.Score);
        Assert.Equal(hp.ToString(), Text("perfect"));
        Assert.Equal("0", Text("bombs"));
        Assert.Equal(0, PlayerPrefs.GetInt("BOMB_NUM"));
        // With no bombs left, the button is not interactable, so this tap only produces the host's
        // message in the captured output.
        Host.Tap("bomb");
        Assert.Contains("bomb is not interactable", Out);
        Assert.True(Logged("Use_Bomb"));
    }

    [Fact]
    public void ItemsTakeEffectForTheirTimeWithABlinkingHint()
    {
        Launch();
        PlayWithoutEnemies();
        var player = gm.player;
        int atk = player.nowAtk;
        // Item 0 dropped on the player triples its attack and lights the hint with a red channel
        // of 1, without blinking at first.
        gm.itemPool[0].Allocate().transform.position = player.transform.position;
        Host.Wait(0.1f);
        Assert.Equal(0, player.itemID);
        Assert.Equal(atk * 3, player.nowAtk);
        Assert.True(player.itemHint.enabled && player.itemHint.sr.color.r == 1);
        Assert.False(player.itemHint.play);
        // Three and a half seconds later the hint is expected to blink.
        Host.Wait(3.5f);
        Assert.True(player.itemHint.play);
        // Item 2 switches the fire index to 1. Within six seconds the item ends: itemID is back to
        // -1, the fire index to 0, and the hint is hidden.
        var item2 = gm.itemPool[2].Allocate();
        item2.transform.position = player.transform.position;
        Host.Wait(0.1f);
        Assert.Equal(1, player.useFireIndex);
        Assert.True(WaitFor(() => player.itemID == -1, 6));
        Assert.Equal(0, player.useFireIndex);
        Assert.False(player.itemHint.enabled);
    }

    [Fact]
    public void StarEnemyLeavesABurstThatKillsOnContactAndRammingTheBombCarrierBombs()
    {
        Launch();
        PlayWithoutEnemies();
        var player = gm.player;
        // groupConfigs[0], spawned three units above the player, brings the enemy that carries the
        // star, and attachedStar shows it.
        gm.enemyGroupManager.groupConfigs[0].Create(player.transform.position.y + 3);
        var star = gm.takeStarEnemy;
        Assert.True(gm.attachedStar.activeSelf);
        // Killing that enemy clears takeStarEnemy, hides the star and leaves exactly one burst in
        // its pool.
        star.AddDamage(star.hp);
        Assert.Null(gm.takeStarEnemy);
        Assert.False(gm.attachedStar.activeSelf);
        var burst = gm.hyperEnergyBurstPool.GetActiveObjects().Single();
        // Touching the burst starts a timed burst state, with its hint and a looping sound.
        burst.transform.position = player.transform.position;
        Host.Wait(0.1f);
        Assert.True(player.hyperEnergyBurstTime > 0);
        Assert.True(gm.hyperEnergyBustHint.activeSelf);
        Assert.Contains(Engine.Active<AudioSource>(), a => a.loop && a.isPlaying);
        // groupConfigs[2], one unit above the player, brings the bomb carrier, and others counts
        // the remaining enemies.
        gm.enemyGroupManager.groupConfigs[2].Create(player.transform.position.y + 1);
        var carrier = gm.takeBomb;
        int others = Enemies.Length - 1;
        // Ramming the carrier during the burst does not end the round. Its bomb goes off and is
        // used up, and at least one other enemy goes with it.
        carrier.transform.position = player.transform.position + Vector3.up * 0.5f;
        Host.Wait(0.1f);
        Assert.Equal(GameState.Playing, gm.gameState);
        Assert.Null(gm.takeBomb);
        Assert.False(gm.bombObject.activeSelf);
        Assert.True(others > 0 && Enemies.Length < others);
        // The burst runs out within four seconds, when its time drops below zero, and both the
        // hint and the looping sound stop.
        Assert.True(WaitFor(() => player.hyperEnergyBurstTime < 0, 4));
        Assert.False(gm.hyperEnergyBustHint.activeSelf);
        Assert.DoesNotContain(Engine.Active<AudioSource>(), a => a.loop && a.isPlaying);
    }

    [Fact]
    public void DragSteersAndTheWallOrAnEnemyAboveEndsTheRound()
    {
        Launch();
        PlayWithoutEnemies();
        // A drag of 300 to the right moves the player past x 0.5, and a drag back moves it left
        // again.
        Host.Drag(300);
        float x = gm.player.transform.position.x;
        Assert.True(x > 0.5f);
        Host.Drag(-300);
        Assert.True(gm.player.transform.position.x < x);
        var enemy = gm.enemyPool.Allocate();
        // Outside a burst, an enemy half a unit above the player ends the round.
        enemy.transform.position = gm.player.transform.position + Vector3.up * 0.5f;
        Host.Wait(0.1f);
        Assert.True(gm.gameOverPanel.activeSelf);

        Relaunch();
        PlayWithoutEnemies();
        // A local x of 6 puts the player into the wall, which also ends the round.
        gm.player.transform.localPosition = new Vector3(6, gm.player.transform.localPosition.y);
        Host.Wait(0.1f);
        Assert.True(gm.gameOverPanel.activeSelf);
    }

    [Fact]
    public void ContinueStopsTheCountdownClearsRoomAndPlayGoesOn()
    {
        Launch();
        PlayWithoutEnemies();
        // The fire speed is read before item 1 is taken, and a second after continuing the player
        // is expected back at that speed.
        float fireSpeed = gm.player.nowFireSpeed;
        gm.itemPool[1].Allocate().transform.position = gm.player.transform.position;
        Host.Wait(0.1f);
        // An enemy one unit above the player ends the round within a second.
        gm.enemyPool.Allocate().transform.position = gm.player.transform.position + Vector3.up;
        Assert.True(WaitFor(() => gm.gameOverPanel.activeSelf, 1));
        float y = gm.player.transform.position.y;
        // The enemy two units above must be cleared by continue, which also counts one rewarded ad
        // and logs Continue.
        var near = gm.enemyPool.Allocate();
        near.transform.position = new Vector3(0, y + 2);
        Host.Tap("continue");
        Assert.False(gm.gameOverPanel.activeSelf);
        Assert.Equal(GameState.Playing, gm.gameState);
        Assert.False(near.gameObject.activeSelf);
        Assert.Equal(1, gm.playerData.RewardAds);
        Assert.True(Logged("Continue"));
        Host.Wait(1);
        Assert.True(gm.player.transform.position.y > y);
        Assert.True(gm.player.enabled && gm.player.gameObject.activeSelf);
        Assert.Equal(fireSpeed, gm.player.nowFireSpeed);
    }

    [Fact]
    public void ContinueIsOffWhileNoRewardedAdIsReady()
    {
        // With no rewarded ad ready, continue cannot be pressed, and the panel moves on to home by
        // itself within six seconds.
        Polymer.PolyBaseApi.rewardReady = false;
        Launch();
        PlayUntilGameOver();
        Host.Tap("continue");
        Assert.Contains("continue is not interactable", Out);
        Assert.True(WaitFor(() => Active("home"), 6));
    }

    [Fact]
    public void EndOfRoundBanksCoinsSavesAndPostsTheBestAndShowsEverySecondInterstitial()
    {
        Launch();
        // Each round banks its coins into Coins, saves the higher of score and best, and posts a
        // new best to the leaderboard.
        for (int round = 1; round <= 2; round++)
        {
            int coins = gm.playerData.Coins, best = gm.playerData.Score;
            PlayUntilGameOver();
            int roundCoins = gm.m_coinsCount.value, score = gm.Score;
            Assert.True(WaitFor(() => Active("home"), 6));
            Assert.Equal(roundCoins.ToString(), Text("finalCoins"));
            Host.Tap("home");
            Assert.True(Active("play"));
            Assert.Equal(coins + roundCoins, PlayerPrefs.GetInt("Coins"));
            Assert.Equal((coins + roundCoins).ToString(), Text("coins"));
            Assert.Equal(System.Math.Max(score, best), PlayerPrefs.GetInt("SCORE"));
            Assert.Equal(PlayerPrefs.GetInt("SCORE").ToString(), Text("best"));
            if (score > best) Assert.Equal(score, Social.boards["LEADERBOARD_ID"]);
            // interstitialShown is round minus 1: none after the first round and one after the
            // second.
            Assert.Equal(round - 1, Polymer.PolyBaseApi.interstitialShown);
            // One second after returning home, no enemy is left active.
            Host.Wait(1);
            Assert.Empty(Enemies);
        }
        // After ads are removed, two more rounds, one skipped and one waited out, leave the
        // interstitial count at 1.
        gm.BuyRemoveAdsSuccess();
        PlayUntilGameOver();
        Host.Tap("skip");
        Assert.True(WaitFor(() => Active("home"), 6));
        Host.Tap("home");
        PlayUntilGameOver();
        Assert.True(WaitFor(() => Active("home"), 6));
        Host.Tap("home");
        Assert.Equal(1, Polymer.PolyBaseApi.interstitialShown);
    }

    [Fact]
    public void DoubleCoinsDoublesTheRoundsCoinsCountedUpBeforeTheyAreBanked()
    {
        Launch();
        PlayUntilGameOver();
        // Setting the round's coins to 7 after game over gives a known figure. Double turns it
        // into 14 at once, the label counts up to 14, and double is then off.
        gm.CoinsCount = 7;
        Assert.True(WaitFor(() => Active("skip"), 3));
        Host.Tap("skip");
        Assert.Equal("7", Text("finalCoins"));
        Host.Tap("double");
        Assert.Equal(14, gm.m_coinsCount.value);
        Assert.True(WaitFor(() => Text("finalCoins") == "14", 3));
        Host.Tap("double");
        Assert.Contains("double is not interactable", Out);
        Host.Tap("home");
        // On a fresh save, going home banks exactly the doubled 14 coins.
        Assert.Equal(14, gm.playerData.Coins);
        Assert.True(Logged("Doubleconis"));
    }

    [Fact]
    public void CoinsCollectedWhileTheCountAnimatesAreAllCounted()
    {
        Launch();
        PlayWithoutEnemies();
        // Three coins land on the player 0.05 seconds apart, while the label may still be counting
        // the previous one, and all three must end up in roundCoins.
        for (int i = 0; i < 3; i++)
        {
            var coin = gm.coinsPool.Allocate();
            coin.transform.position = gm.player.transform.position;
            Host.Wait(0.05f);
        }
        Host.Wait(0.5f);
        Assert.Equal("3", Text("roundCoins"));
    }

    [Fact]
    public void PoolRecyclesOnceAndResetsAnEnemyForReuse()
    {
        Launch();
        PlayWithoutEnemies();
        var coin = gm.coinsPool.Allocate();
        // Recycling the same coin twice must store it only once, so the next two allocations give
        // two different objects.
        gm.coinsPool.Recycle(coin);
        gm.coinsPool.Recycle(coin);
        Assert.NotSame(gm.coinsPool.Allocate(), gm.coinsPool.Allocate());
        // groupConfigs[1], eight units above the player, brings an enemy with pingPongMove on.
        // RecycleAll must clear invincible, stop pingPongMove and restore normalEnemySpr.
        gm.enemyGroupManager.groupConfigs[1].Create(gm.player.transform.position.y + 8);
        var invincible = Enemies.First(e => e.pingPongMove.enabled);
        Assert.True(invincible.pingPongMove.enabled);
        gm.enemyPool.RecycleAll();
        Assert.False(invincible.invincible || invincible.pingPongMove.enabled);
        Assert.Same(gm.normalEnemySpr, invincible.sr.sprite);
    }

    [Fact]
    public void LabelsFollowTheDeviceLanguageWithEnglishAsFallback()
    {
        CultureInfo.CurrentCulture = new CultureInfo("zh-CN");
        Launch();
        Host.Wait(0.2f);
        // On launch the language tables are copied under persistentDataPath, in v1.0/Localization.
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "v1.0/Localization/English.xml")));
        Assert.Equal("开始", Text("playLabel"));
        var english = System.Xml.Linq.XDocument.Load(Path.Combine(Application.streamingAssetsPath, "Localization/English.xml"));
        // Every name in the English table must give a non-empty text in the Chinese language.
        Assert.All(english.Root.Elements(), e => Assert.NotEmpty(SimpleLocalization.Instance.GetText(e.Attribute("name").Value)));
        Assert.Equal("FontChineseSimplified", Host.Find("playLabel").GetComponent<TMPro.TextMeshProUGUI>().font.name);
        SimpleLocalization.Instance.SetLanguage(SystemLanguage.English);
        Assert.Equal("PLAY", Text("playLabel"));
        // A label destroyed before a language switch keeps its old text, because the switch no
        // longer reaches it.
        var gone = Host.Find("playLabel").GetComponent<TMPro.TextMeshProUGUI>();
        UnityEngine.Object.Destroy(gone.gameObject);
        Host.Wait(0.1f);
        SimpleLocalization.Instance.SetLanguage(SystemLanguage.ChineseSimplified);
        Assert.Equal("PLAY", gone.text);

        // French falls back to the English texts and the English font.
        CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
        Relaunch();
        Host.Wait(0.2f);
        Assert.Equal("PLAY", Text("playLabel"));
        Assert.Equal("FontEnglish", Host.Find("playLabel").GetComponent<TMPro.TextMeshProUGUI>().font.name);

        // The config and tables as an editor saves them, with an XML declaration, copied afresh.
        var assets = Application.streamingAssetsPath;
        Application.streamingAssetsPath = Path.Combine(Application.persistentDataPath, "Assets");
        foreach (var file in Directory.GetFiles(assets, "*.xml", SearchOption.AllDirectories))
        {
            var copy = Path.Combine(Application.streamingAssetsPath, file.Substring(assets.Length + 1));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.WriteAllText(copy, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" + File.ReadAllText(file));
        }
        // Deleting the v1.0 copy makes the next launch read the edited tables again.
        Directory.Delete(Path.Combine(Application.persistentDataPath, "v1.0"), true);
        CultureInfo.CurrentCulture = new CultureInfo("zh-CN");
        // The finally block restores streamingAssetsPath even if the launch throws, so that later
        // tests read the real assets.
        try
        {
            Relaunch();
            Host.Wait(0.2f);
        }
        finally
        {
            Application.streamingAssetsPath = assets;
        }
        Assert.Equal("开始", Text("playLabel"));
    }
}
