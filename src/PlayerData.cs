/*
 * Holds saved progress and mirrors it in PlayerPrefs; every setter updates its field and writes
 * the matching key straight away. Load reads all keys back, where missing keys give 0 or false. It
 * also sizes the unlock and level arrays from GM's shooter and ball tables, so those tables must
 * be filled first. Per-item keys are a prefix followed by the index.
 */
using UnityEngine;

[System.Serializable]
public class PlayerData
{
    [SerializeField]
    private int shooterID;
    const string k_strShooterID = "SHOOTER_ID";
    /// <summary>
    /// Selected shooter; also decides which level GetShooterLV() returns.
    /// </summary>
    public int ShooterID
    {
        get { return shooterID; }
        set
        {
            shooterID = value;
            PlayerPrefs.SetInt(k_strShooterID, value);
        }
    }

    [SerializeField]
    private int ballID;
    const string k_strBallID = "BALL_ID";
    public int BallID
    {
        get { return ballID; }
        set
        {
            ballID = value;
            PlayerPrefs.SetInt(k_strBallID, value);
        }
    }

    [SerializeField]
    private int score;
    const string k_strScore = "SCORE";
    public int Score
    {
        get { return score; }
        set
        {
            score = value;
            PlayerPrefs.SetInt(k_strScore, value);
        }
    }

    [SerializeField]
    private int coins;
    const string k_strCoins = "Coins";
    public int Coins
    {
        get { return coins; }
        set
        {
            coins = value;
            PlayerPrefs.SetInt(k_strCoins, value);
        }
    }

    /// <summary>
    /// Saved as 1 or 0; Load treats only 1 as true.
    /// </summary>
    [SerializeField]
    private bool removeAds;
    public bool RemoveAds
    {
        get { return removeAds; }
        set
        {
            removeAds = value;
            PlayerPrefs.SetInt(k_strRemoveAds, value ? 1 : 0);
        }
    }
    const string k_strRemoveAds = "RemoveAds";


    [SerializeField]
    private int bombNum;
    private const string k_strBombNum = "BOMB_NUM";
    public int BombNum
    {
        get { return bombNum; }
        set
        {
            bombNum = value;
            PlayerPrefs.SetInt(k_strBombNum, value);
        }
    }

    [SerializeField]
    private int rewardAds;
    private const string k_strRewardAds = "REWARD_ADS";
    public int RewardAds
    {
        get { return rewardAds; }
        set
        {
            rewardAds = value;
            PlayerPrefs.SetInt(k_strRewardAds, value);
        }
    }

    //手枪默认有
    [SerializeField]
    private bool[] shooterUnlock;
    //key保存的就是解锁状态
    const string k_strShooterUnlock = "SHOOTER_UNLOCK_";
    /// <summary>
    /// The index must be below the shooter table length used in Load, or the array access throws.
    /// </summary>
    public bool GetShooterUnlock(int index)
    {
        return shooterUnlock[index];
    }
    public void SetShooterUnlock(int index, bool value)
    {
        shooterUnlock[index] = value;
        // For example, index 3 writes the key SHOOTER_UNLOCK_3.
        PlayerPrefs.SetInt(k_strShooterUnlock + index, value ? 1 : 0);
    }
    //球

    [SerializeField]
    private bool[] ballUnlock;
    const string k_strBallUnlock = "BALL_UNLOCK_";

    public bool GetBallUnlock(int index)
    {
        return ballUnlock[index];
    }
    public void SetBallUnlock(int index, bool value)
    {
        ballUnlock[index] = value;
        PlayerPrefs.SetInt(k_strBallUnlock + index, value ? 1 : 0);
    }
    //如果在里面加东西需要重新换key

    //Lv
    [SerializeField]
    private int[] shooterLv;
    const string k_strShooterLV = "SHOOTER_LV_";
    public int GetShooterLV(int index)
    {
        return shooterLv[index];
    }
    public void SetShooterLV(int index, int value)
    {
        shooterLv[index] = value;
        PlayerPrefs.SetInt(k_strShooterLV + index, value);
    }

    [SerializeField]
    private int[] ballLv;
    const string k_strBallLv = "BALL_LV_";
    public int GetBallLv(int index)
    {
        return ballLv[index];
    }
    public void SetBallLv(int index, int value)
    {
        ballLv[index] = value;
        PlayerPrefs.SetInt(k_strBallLv + index, value);
    }
    //如果在里面加东西需要重新换key
    public int GetShooterLV()
    {
        // Level of the selected shooter, the same as GetShooterLV(ShooterID).
        return shooterLv[shooterID];
    }

    public int GetBallLv()
    {
        // Level of the selected ball.
        return ballLv[ballID];
    }

    public void Load()
    {
        GM gm = GM.Instance;
        // GetInt returns 0 for absent keys, so a first launch starts with shooter 0, ball 0, zero
        // score, coins, bombs and reward count, and ads not removed.
        shooterID = PlayerPrefs.GetInt(k_strShooterID);
        ballID = PlayerPrefs.GetInt(k_strBallID);
        score = PlayerPrefs.GetInt(k_strScore);
        coins = PlayerPrefs.GetInt(k_strCoins);

        bombNum = PlayerPrefs.GetInt(k_strBombNum);

        removeAds = PlayerPrefs.GetInt(k_strRemoveAds) == 1;
        rewardAds = PlayerPrefs.GetInt(k_strRewardAds);

        // Entry 0 is unlocked without a key and the loop starts at 1, so the table needs at least
        // one entry; a saved 1 unlocks and any other value locks.
        shooterUnlock = new bool[gm.shooterDataList.Length];
        shooterUnlock[0] = true;
        for (int i = 1; i != shooterUnlock.Length; i++)//没解锁全是false；
        {
            shooterUnlock[i] = PlayerPrefs.GetInt(k_strShooterUnlock + i) == 1;
        }

        ballUnlock = new bool[gm.ballDataList.Length];
        ballUnlock[0] = true;
        for (int i = 1; i != ballUnlock.Length; i++)
        {
            ballUnlock[i] = PlayerPrefs.GetInt(k_strBallUnlock + i) == 1;
        }

        shooterLv = new int[gm.shooterDataList.Length];
        for (int i = 0; i != shooterLv.Length; i++)
        {
            // Shooter 13 is always level 4 and its key is never read, so SetShooterLV(13, ...)
            // lasts only until the next Load; with 13 or fewer shooters this branch never runs.
            if (i == 13) //钻石特权
            {
                shooterLv[i] = 4;
            }
            else
            {
                shooterLv[i] = PlayerPrefs.GetInt(k_strShooterLV + i);
            }
        }
        //获取等级
        ballLv = new int[gm.ballDataList.Length];
        // Ball levels are 0 where no key was saved.
        for (int i = 0; i != ballLv.Length; i++)
        {
            ballLv[i] = PlayerPrefs.GetInt(k_strBallLv + i);
        }
    }
}
