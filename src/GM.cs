using Firebase.Analytics;
using UnityEngine;
using cn.sharesdk.unity3d;
using LY.Game.Shoot;
using TMPro;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.Analytics;
using Random = UnityEngine.Random;
using UnityEngine.UI;

//游戏管理核心类
public class GM : MonoBehaviour
{

    static public GM Instance = null;
    public PlayerData playerData;

    public EnemyGroupManager enemyGroupManager;
 
    //主摄像机
    public CameraMove cameraMove;
    public int playerIndex;

    public ShooterData[] shooterDataList;
    public Vector3 startPoint;

    public Player player;

    [Header(" InsAds")]
    public int insCount = 0;
    public AdsManager adsManager;

    [Header(" Game Over Panel")]
    public GameObject gameOverPanel;
    public TextMeshProUGUI maxScore;
    public TextMeshProUGUI maxScoreGamePanel;

    public GameState gameState = GameState.Ready;
    public int enemyBaseHP = 5;
    [Header(" Score & Coins")]
    public Score m_score;
    public TextMeshProUGUI coins_startPanel;
    public CoinsCount m_coinsCount;
    public TextMeshProUGUI bombText;
    public Button bombButton;
    public GameObject newScoreHint;

    public ShooterPanel shooterPanel;
    public PerfectAnimController perfectAnim;

    [Header(" Pool Object Prefabs")]
    public BallData[] ballDataList;
    public MonoObjectPool<Bullet> bulletPool;
    public MonoObjectPool<BallHitEffect> ballHitEffectPool;
    public GameObject boomEffectPrefab;
    public MonoObjectPool<BoomEffect> boomEffectPool;
    public GameObject[] itemPrefabs;
    public MonoObjectPool<Item>[] itemPool;
    public GameObject coinsPrefab;
    public MonoObjectPool<Coins> coinsPool;
    public GameObject hyperEnergyBurstPrefab;
    public MonoObjectPool<HyperEnergyBurst> hyperEnergyBurstPool;
    public GameObject enemyPrefab;
    public MonoObjectPool<Enemy> enemyPool;
    private Transform poolRoot;
    public GameObject attachedStar;
    public Enemy takeStarEnemy;
    public GameObject hyperEnergyBustHint;
    public GameObject bombObject;
    public Enemy takeBomb;
    public Sprite normalEnemySpr;
    public ParticleSystem psPlayerBoom;
    [HideInInspector]
    public float screenScale;

    public TaskManager taskManager;

    [Header(" AudioClip")]
    public AudioSourcePool audioSourcePool;
    public AudioClip clip_eatItem;
    public AudioClip clip_eatCoins;
    public AudioClip clip_gameOver;
    public AudioClip clip_gameStart;
    public AudioClip clip_Fire;
    public AudioClip clip_clickButton;
    public AudioClip clip_openTaskPanel;
    public AudioClip clip_openStore;
    public AudioClip clip_star;
    AudioSource m_starAudioSource;
    public PlayerCenter playerCenter;

    public AudioClip clip_DestroyEnemy;
    public AudioClip clip_hitEnemyClip;
    public AudioClip clip_levelUp;

    public RectTransform[] rect4ExternScreen;

    public UnityEvent callByInit;

    private event System.Action recycleAll2Pool;

    public int Score
    {
        get
        {
            return m_score.value;
        }

        set
        {
            m_score.UpdateScoreByAnim(value);
            if (value >= playerData.Score && !newScoreHint.activeSelf)
            {
                newScoreHint.SetActive(true);
            }
        }
    }

    public int CoinsCount
    {
        get
        {
            return m_coinsCount.value;
        }

        set
        {
            m_coinsCount.UpdateValueByAnim(value);
        }
    }

    /// <summary>
    /// The coins the player holds, for the share text.
    /// </summary>
    public int sumCoin
    {
        get { return playerData.Coins; }
    }


    public void UpdateCoinsText()
    {
        coins_startPanel.SetText(playerData.Coins.ToString());
        shooterPanel.coinsText.SetText(playerData.Coins.ToString());
    }

    /// <summary>
    /// Camera高度乘以0.05再加上基础血量，等于敌人的难度.
    /// </summary>
    public int enemyHP
    {
        get { return (int)(cameraMove.transform.position.y * 0.05f + enemyBaseHP); }
    }

    public bool NoAds()
    {
        return playerData.RemoveAds;
    }

    public void PlayEatItemClip()
    {
        audioSourcePool.Play(clip_eatItem, 1);
    }

  
    public void PlayEatCoinsClip()
    {
        audioSourcePool.Play(clip_eatCoins, 0.5f);
    }

    public void PlayGameOverClip()
    {
        audioSourcePool.Play(clip_gameOver, 1);
    }

    public void PlayGameStartClip()
    {
        audioSourcePool.Play(clip_gameStart, 1);
    }

    public void PlayClickButtonClip()
    {
        audioSourcePool.Play(clip_clickButton, 1);
    }

    public void PlayOpenTaskPanelClip()
    {
        audioSourcePool.Play(clip_openTaskPanel, 1);
    }

    public void PlayOpenStorePanel()
    {
        audioSourcePool.Play(clip_openStore, 1);
    }

    public void PlayerStarClip()
    {
        if (m_starAudioSource == null)
        {
            GameObject go = new GameObject();
            m_starAudioSource = go.AddComponent<AudioSource>();
            m_starAudioSource.playOnAwake = false;
            m_starAudioSource.loop = true;
            m_starAudioSource.clip = clip_star;
        }
        if (!m_starAudioSource.isPlaying)
        {
            m_starAudioSource.Play();
        }
    }

    public void StopStarClip()
    {
        if (m_starAudioSource)
        {
            m_starAudioSource.Stop();
        }
    }

    public void PlayDestroyEnemyClip()
    {
        audioSourcePool.Play(clip_DestroyEnemy, 0.5f);
    }

    public void PlayHitEnemyClip()
    {
        audioSourcePool.Play(clip_hitEnemyClip, 0.25f);
    }

    public void PlayLevelUp()
    {
        audioSourcePool.Play(clip_levelUp, 1);
    }

    private void Awake()
    {

        LoadRef();
        Instance = this;
        playerData = new PlayerData();
        playerData.Load();
        if (playerData.RemoveAds)
        {
            BuyRemoveAdsSuccess();
        }

        if(DeviceInfoTool.Flag_ExternScreen())
        {
            foreach (RectTransform item in rect4ExternScreen)
            {
                item.offsetMax = new Vector2(0, -44);
            }
        }


        if ((float)Screen.width / Screen.height < 0.75f && Screen.height>=1920)
        {
            Camera.main.orthographicSize = Screen.height / 2f / 100;           
        }
        else
        {
            Camera.main.orthographicSize = 9.6f;           
        }

        Bullet.destroyDistanceScale = Camera.main.orthographicSize / 9.6f;
        startPoint.y = Camera.main.orthographicSize * -0.68f;


        //友盟
        try
        {
#if UNITY_ANDROID
            Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "TankForce");
#elif UNITY_IPHONE
            Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "TankForce");
#else 
            Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "TankForce");
#endif
            Umeng.GA.StartLevel("Open_Game");
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(e);
        }
        Debug.Log("Firebase Initialize start");
    }

    public void LoadRef()
    {
        for (int i = 0; i != shooterDataList.Length; i++)
        {
            shooterDataList[i] = Resources.Load<ShooterData>("SD_Shooter" + i);
        }
    }

    /// <summary>
    /// 创建玩家，
    /// </summary>
    /// <param name="index">玩家炮台预制体种类</param>
    /// <returns></returns>
    public Player CreatePlayer(int index)
    {
        Player player = Instantiate(shooterDataList[index].prefabs, transform).GetComponent<Player>();
        player.transform.localPosition = startPoint;
        player.basefireSpeed = shooterDataList[index].fireSpeedInfoArray[playerData.GetShooterLV(index)].speed;
        player.touchMoveSpeed = shooterDataList[index].touchMoveSpeed;
        return player;
    }

    /// <summary>
    /// 触发炸弹
    /// </summary>
    public void UseBomb()
    {
        int score = 0;
     
        Enemy[] enemys = enemyPool.GetActiveObjects();
        int atk = 0;
        foreach (Enemy enemy in enemys)
        {
            if (!enemy.invincible)
            {
                atk += enemy.hp;
                enemy.GoDie();
            }
            else
            {
                enemy.GoDie();
            }
        }
        Instance.Score += atk;
        Instance.perfectAnim.Show(atk);
        Score += score;
    }

    /// <summary>
    /// 点击炸弹Button
    /// </summary>
    public void OnClockBombButton2()
    {
        UseBomb();
        playerData.BombNum--;
        if (playerData.BombNum == 0)
        {
            bombButton.interactable = false;
        }
        bombText.text = playerData.BombNum.ToString();
        LogEvent_UseBomb2();
    }


    private void Start()
    {
        InitPool();
        shooterPanel.Load();

        //toggle
        shooterPanel.shooterUIArray[playerData.ShooterID].toogle.isOn = true;
        shooterPanel.ballUIArray[playerData.BallID].toogle.isOn = true;

        for (int i = 0; i != shooterDataList.Length; i++)
        {
            if (playerData.GetShooterUnlock(i))
            {
                shooterPanel.UnlockShooter(i);
            }
        }

        for (int i = 0; i != ballDataList.Length; i++)
        {
            if (playerData.GetBallUnlock(i))
            {
                shooterPanel.UnlockBall(i);
            }
        }

        maxScore.text = playerData.Score.ToString();
        maxScoreGamePanel.text = maxScore.text;
        UpdateCoinsText();
        taskManager.InitTaskManager();

        callByInit.Invoke();
    }

    /// <summary>
    /// 当选择了shooter后，取消开始面板的shooter图片的选择状态
    /// </summary>
    public void ResetNowToggleShooterUI()
    {
        shooterPanel.shooterUIArray[playerData.ShooterID].toogle.isOn = false;
    }

    public void AddCoinsToPlayerData(int count)
    {
        playerData.Coins += count;
        UpdateCoinsText();
    }

    public void ChangeBullet(int index)
    {
        //以前的子弹回收，释放，回收table的remove
        if (bulletPool != null)
        {
            bulletPool.Release();
            recycleAll2Pool -= bulletPool.RecycleAll;

            ballHitEffectPool.Release();
            recycleAll2Pool -= ballHitEffectPool.RecycleAll;
        }

        bulletPool = new MonoObjectPool<Bullet>(ballDataList[index].prefab, poolRoot, 30);
        this.recycleAll2Pool += bulletPool.RecycleAll;
        playerData.BallID = index;

        ballHitEffectPool = new MonoObjectPool<BallHitEffect>(ballDataList[index].hitEffect, poolRoot, 10);
        this.recycleAll2Pool += ballHitEffectPool.RecycleAll;
    }

    public void ChangeShooter(int index)
    {
        if (player != null)
        {
            Destroy(player.gameObject);
        }

        playerData.ShooterID = index;
        player = CreatePlayer(index);
    }

    public void InitPool()
    {

        //===========物品类==============
        poolRoot = new GameObject("Pool").transform;
        poolRoot.SetParent(transform, false);

        boomEffectPool = new MonoObjectPool<BoomEffect>(boomEffectPrefab, poolRoot, 15);
        this.recycleAll2Pool += boomEffectPool.RecycleAll;

        itemPool = new MonoObjectPool<Item>[itemPrefabs.Length];
        for (int i = 0; i != itemPrefabs.Length; i++)
        {
            itemPool[i] = new MonoObjectPool<Item>(itemPrefabs[i], poolRoot, 1);
            recycleAll2Pool += itemPool[i].RecycleAll;
        }

        coinsPool = new MonoObjectPool<Coins>(coinsPrefab, poolRoot, 8);
        recycleAll2Pool += coinsPool.RecycleAll;

        hyperEnergyBurstPool = new MonoObjectPool<HyperEnergyBurst>(hyperEnergyBurstPrefab, poolRoot, 1);
        this.recycleAll2Pool += hyperEnergyBurstPool.RecycleAll;

        enemyPool = new MonoObjectPool<Enemy>(enemyPrefab, poolRoot, 20);
        enemyPool.onRecycleAction += Enemy.OnRecycled;
        recycleAll2Pool += enemyPool.RecycleAll;
    }

    public event System.Action onGameStartListener;

    public void GameStart()
    {
        enemyGroupManager.player = player.transform;
        enemyGroupManager.enabled = true;
        GroupConfig.createCount = 0;
        player.enabled = true;
        player.Load();
        gameState = GameState.Playing;

        m_coinsCount.value = 0;
        m_coinsCount.UpdateCoinsText();
        m_score.value = 0;
        m_score.UpdateScoreText();
        newScoreHint.SetActive(false);


        bombButton.interactable = playerData.BombNum != 0;
        bombText.text = playerData.BombNum.ToString();

        int r = Random.Range(0, itemPrefabs.Length);
        Item item = itemPool[r].Allocate();
        var v = player.transform.position;
        v.y += 10;
        v.x = Random.Range(-4.5f, 4.5f);
        item.transform.position = v;

        bombObject.SetActive(false);

        LogEvent_Play();
        PlayGameStartClip();

        if (onGameStartListener != null)
        {
            onGameStartListener();
        }
    }

    public void GameOver()
    {
        gameOverPanel.SetActive(true);
        cameraMove.enabled = true;
        gameState = GameState.GameOver;

        player.gameObject.SetActive(false);
        psPlayerBoom.transform.position = player.transform.position;
        psPlayerBoom.Play();
        enemyGroupManager.CaptureCurState();
       

        PlayGameOverClip();
    }

    public void ContinueGame()
    {
        gameState = GameState.Playing;

        cameraMove.enabled = false;
        player.gameObject.SetActive(true);
        player.enabled = true;
        enemyGroupManager.ContinueGame();
        player.CameraFollow();


        int r = Random.Range(0, itemPrefabs.Length);
        Item item = itemPool[r].Allocate();
        var v = player.transform.position;
        v.y += 10;
        v.x = Random.Range(-4.5f, 4.5f);
        item.transform.position = v;

        LogEvent_Continue();
    }


    public event System.Action actionOnEnterStartPanel;

    /// <summary>
    /// 死亡后退回开始界面的初始化方法
    /// </summary>
    public void OnEnterStartPanel()
    {
        if (enemyGroupManager.spawnCoroutine != null)
        {
            enemyGroupManager.StopCoroutine(enemyGroupManager.spawnCoroutine);
            enemyGroupManager.spawnCoroutine = null;
        }
        cameraMove.enabled = false;
        Camera.main.transform.position = new Vector3(0, 0, -10);
        player.gameObject.SetActive(true);
        player.transform.localPosition = startPoint;

        enemyGroupManager.enabled = false;

        transform.localScale = Vector3.one;
        recycleAll2Pool();
        playerData.Coins += m_coinsCount.value;

        if (m_score.value > playerData.Score)
        {
            playerData.Score = m_score.value;
            playerCenter.PostScore2Leaderboard(m_score.value);
        }
        maxScore.text = playerData.Score.ToString();
        maxScoreGamePanel.text = maxScore.text;
        UpdateCoinsText();

        if (actionOnEnterStartPanel != null)
        { actionOnEnterStartPanel(); }
    }

    /// <summary>
    /// 死亡后退回开始界面时的插页广告插入点.
    /// </summary>
    public void CheckIns(string id)
    {
        insCount++;
        if (insCount >= 2)
        {
            insCount = 0;
            adsManager.ShowInterstitialAd(id);
        }
    }

    /// <summary>
    /// 射击炮台的升级方法.
    /// </summary>
    public void ShooterUp(int index)
    {
        int lv = playerData.GetShooterLV(index) + 1;
        playerData.Coins -= shooterDataList[index].fireSpeedInfoArray[lv].prices;
        playerData.SetShooterLV(index, lv);
        shooterPanel.shooterUIArray[index].lvImage[lv].sprite = shooterPanel.star;
        if (lv + 1 != shooterDataList[index].fireSpeedInfoArray.Length)
        {
            shooterPanel.shooterUIArray[index].prices.text = shooterDataList[index].fireSpeedInfoArray[lv + 1].prices.ToString();
        }
        else
        {
            shooterPanel.shooterUIArray[index].prices.text = "MAX";
            shooterPanel.shooterUIArray[index].prices = null;
            shooterPanel.shooterUIArray[index].button.interactable = false;
            shooterPanel.shooterUIArray[index].button = null;
        }
        shooterPanel.shooterUIArray[index].slider.value = shooterDataList[index].fireSpeedInfoArray[lv].speed / shooterDataList[index].fireSpeedInfoArray[4].speed;

    }

    /// <summary>
    /// 子弹的升级方法
    /// </summary>
    public void BallUp(int index)
    {
        int lv = playerData.GetBallLv(index) + 1;
        playerData.Coins -= ballDataList[index].atkInfoList[lv].prices;
        playerData.SetBallLv(index, lv);
        shooterPanel.ballUIArray[index].lvImage[lv].sprite = shooterPanel.star;
        if (lv + 1 != ballDataList[index].atkInfoList.Length)
        {
            shooterPanel.ballUIArray[index].prices.text = ballDataList[index].atkInfoList[lv + 1].prices.ToString();
        }
        else
        {
            shooterPanel.ballUIArray[index].prices.text = "MAX";
            shooterPanel.ballUIArray[index].button.interactable = false;
            shooterPanel.ballUIArray[index].prices = null;
            shooterPanel.ballUIArray[index].button = null;
        }

        shooterPanel.ballUIArray[index].slider.value = (float)ballDataList[index].atkInfoList[lv].atk / (float)ballDataList[index].atkInfoList[4].atk;

    }

    public void LogEvent_Play()
    {
        var n = "Play";
        try
        {
            AnalyticsEvent.Custom(n, null);
            FirebaseAnalytics.LogEvent(n);
            Umeng.Analytics.Event(n);
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(e);
        }
    }

    public void LogEvent_Continue()
    {
        var n = "Continue";
        try
        {
            AnalyticsEvent.Custom(n, null);
            FirebaseAnalytics.LogEvent(n);
            Umeng.Analytics.Event(n);
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(e);
        }
    }

    public void LogEvent_BallUp(int id, int lv)
    {
        var n = "Ball_Up_" + id + "_lv" + lv;
        try
        {
            AnalyticsEvent.Custom(n, null);
            FirebaseAnalytics.LogEvent(n);
            Umeng.Analytics.Event(n);
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(e);
        }
    }

    public void LogEvent_ShooterUp(int id, int lv)
    {

        var n = "Shooter_Up_" + id + "_lv" + lv;
        try
        {
            AnalyticsEvent.Custom(n, null);
            FirebaseAnalytics.LogEvent(n);
            Umeng.Analytics.Event(n);
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(e);
        }
    }

    public void LogEvent_UnlockBall(int id)
    {

        var n = "Unlock_Ball_" + id;
        try
        {
            AnalyticsEvent.Custom(n, null);
            FirebaseAnalytics.LogEvent(n);
            Umeng.Analytics.Event(n);
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(e);
        }
    }

    public void LogEvent_UnlockShooter(int id)
    {

        var n = "Unlock_Shooter_" + id;
        try
        {
            AnalyticsEvent.Custom(n, null);
            FirebaseAnalytics.LogEvent(n);
            Umeng.Analytics.Event(n);
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(e);
        }
    }

    public void LogEvent_BuyBomb5()
    {
        var n = "Buy_Bomb5";
        try
        {
            AnalyticsEvent.Custom(n, null);
            FirebaseAnalytics.LogEvent(n);
            Umeng.Analytics.Event(n);
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(e);
        }
    }

    public void LogEvent_BuyBomb()
    {
        var n = "Buy_Bomb";
        try
        {
            AnalyticsEvent.Custom(n, null);
            FirebaseAnalytics.LogEvent(n);
            Umeng.Analytics.Event(n);
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(e);
        }
    }

    public void LogEvent_ChooseShooter(int id)
    {

        var n = "Choose_Chooter_" + id;
        try
        {
            AnalyticsEvent.Custom(n, null);
            FirebaseAnalytics.LogEvent(n);
            Umeng.Analytics.Event(n);
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(e);
        }
    }

    public void LogEvent_ChooseBall(int id)
    {

        var n = "Choose_Ball_" + id;
        try
        {
            AnalyticsEvent.Custom(n, null);
            FirebaseAnalytics.LogEvent(n);
            Umeng.Analytics.Event(n);
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(e);
        }
    }

    public void LogEvent_DoubleCoins()
    {

        var n = "Doubleconis";
        try
        {
            AnalyticsEvent.Custom(n, null);
            FirebaseAnalytics.LogEvent(n);
            Umeng.Analytics.Event(n);
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(e);
        }
    }

    public void LogEvent_UseBomb2()
    {
        var n = "Use_Bomb";
        try
        {
            AnalyticsEvent.Custom(n, null);
            FirebaseAnalytics.LogEvent(n);
            Umeng.Analytics.Event(n);
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(e);
        }
    }

    public void LogEvent_OpenStore()
    {
        var n = "Open_Store";
        try
        {
            AnalyticsEvent.Custom(n, null);
            FirebaseAnalytics.LogEvent(n);
            Umeng.Analytics.Event(n);
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(e);
        }
    }

    public void LogEvent_ShareSuccess(PlatformType type)
    {
        var n = "Share_Success_" + type.ToString();
        try
        {
            AnalyticsEvent.Custom(n, null);
            FirebaseAnalytics.LogEvent(n);
            Umeng.Analytics.Event(n);
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(e);
        }
    }

    public void LogEvent_DoubleDayBonus()
    {
        var n = "Click_DoubleDailyBonus";
        try
        {
            AnalyticsEvent.Custom(n, null);
            FirebaseAnalytics.LogEvent(n);
            Umeng.Analytics.Event(n);
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(e);
        }
    }

    public void LogEvent_ClickFreeBomb()
    {
        var n = "Click_FreeBomb";
        try
        {
            AnalyticsEvent.Custom(n, null);
            FirebaseAnalytics.LogEvent(n);
            Umeng.Analytics.Event(n);
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(e);
        }
    }

    public void LogEvent_LoginReward(int day)
    {
        var n = "Click_Login_Reward_" + day.ToString();
        try
        {
            AnalyticsEvent.Custom(n, null);
            FirebaseAnalytics.LogEvent(n);
            Umeng.Analytics.Event(n);
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(e);
        }
    }

    public void LogEvent_string(string str)
    {
        try
        {
            AnalyticsEvent.Custom(str, null);
            FirebaseAnalytics.LogEvent(str);
            Umeng.Analytics.Event(str);
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(e);
        }
    }

    [ContextMenu("DeletePlayerData")]
    public void DeletePlayerData()
    {
        PlayerPrefs.DeleteAll();
    }

    [ContextMenu("GetCoins10000")]
    public void GetCoins10000()
    {
        PlayerPrefs.SetInt("Coins", 10000);
    }

    public void BuyCoins(int value)
    {
        playerData.Coins += value;
        UpdateCoinsText();
        shooterPanel.CheckButtonState();
    }

    public Button removeAdsButton;
    public void BuyRemoveAdsSuccess()
    {
        playerData.RemoveAds = true;
        removeAdsButton.interactable = false;
    }


    //打开应用商店
    public void OpenAppStore()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.shooter.game.tank.fireup.war");
    }

    public void OpenBonusPanel(string label, BonusType bt, int value)
    {
        taskManager.bonusPanel.bonusType = bt;
        taskManager.bonusPanel.value = value;
        taskManager.bonusPanel.textMesh_Label.text = label;
        taskManager.bonusPanel.gameObject.SetActive(true);
        taskManager.bonusPanel.GetBonus(1);
    }

    //skin14炮台活动
    public void OnPurchaseComplete_Package_skin14_1()
    {

        if (!playerData.GetShooterUnlock(14))
        {
            OpenBonusPanel(string.Empty, BonusType.SHOOTER, 14);
            AddCoinsToPlayerData(1000);
            shooterPanel.AddBoomb(3);
            shooterPanel.CheckButtonState();
        }
    }


}
