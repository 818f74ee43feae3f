/*
 * Drives the player object. Each physics step it counts down the timed item and the hyper energy
 * burst, and works out fire rate and attack from base stats, height and the active item. It fires
 * the selected FireHandlerGroup, kills the player when it is past the side walls outside a burst,
 * and slides it sideways by touch drag. LateUpdate then moves it upward and repositions the
 * camera. Load has to run before play, since it fills the base stats from GM tables and captures
 * the camera offset.
 */
using System;
using UnityEngine;

public class Player : MonoBehaviour
{
    public const string k_tagHyperEnergyBurst = "HyperEnergyBurst";
    public const string k_tagCoins = "Coins";

    public ItemHint itemHint;
    public float fireSpeedMul = 1;
    public float itemKeepTime = 5f;
    public int baseAtk;
    /// <summary>
    /// Attack handed to the fire handler every step; item 0 triples it, e.g. baseAtk 10 gives 30
    /// while item 0 lasts.
    /// </summary>
    public int nowAtk
    {
        get { return baseAtk * (itemID == 0 ? 3 : 1); }
    }
    public float basefireSpeed;
    /// <summary>
    /// Adds 1% of the base per point of upSpeed, then scales by fireSpeedMul and triples under item
    /// 1. Example: base 2, upSpeed 5, mul 1, item 1 gives (2 + 5*2*0.01) * 1 * 3 = 6.3.
    /// </summary>
    public float nowFireSpeed
    {
        get { return (basefireSpeed + upSpeed * basefireSpeed * 0.01f) * fireSpeedMul * (itemID == 1 ? 3 : 1); }
    }
    public float moveSpeed;
    public float touchMoveSpeed;
    public float bulletSpeed;
    public Transform damageHelper;
    public int useFireIndex;
    public FireHandlerGroup[] fireHandlerGroups;
    public Rigidbody2D rigidbody2d;
    public Collider2D myCollider;
    private Transform cam;
    public Vector3 camOffset;
    /// <summary>
    /// When set, a true result spares the player from an enemy contact, and the enemy is killed
    /// instead.
    /// </summary>
    public Func<Collision2D, bool> invincibleCheck;//无敌判断
    public int coinsMul = 1;
    public int scoreMul = 1;
    private Vector3 tmpNewPoint;
    /// <summary>
    /// Seconds of burst left; any negative value means no burst. While it is &gt;= 0 the wall check
    /// is skipped and touched enemies die.
    /// </summary>
    public float hyperEnergyBurstTime = -1.0f;
    /// <summary>
    /// Caches the main camera, so Camera.main must exist here, and starts with no item.
    /// </summary>
    private void Awake()
    {
        cam = Camera.main.transform;
        itemID = -1;
    }

    /// <summary>
    /// Clearing the flag makes the first drag after enabling only record a baseline instead of
    /// moving by a stale delta.
    /// </summary>
    private void OnEnable()
    {
        moveEnabled = false;
    }

    /// <summary>
    /// Refills fire speed from the shooter's level and attack from the ball's level, and clears the
    /// item state. It then hands this Player to every ShooterLoadHelper on the object. The offset
    /// captured last is the one CameraFollow keeps on y and z.
    /// </summary>
    public void Load()
    {
        int shooterID = GM.Instance.playerData.ShooterID;
        basefireSpeed = GM.Instance.shooterDataList[shooterID].fireSpeedInfoArray[GM.Instance.playerData.GetShooterLV(shooterID)].speed;
        itemID = -1;
        itemTimeCount = -1;
        baseAtk = GM.Instance.ballDataList[GM.Instance.playerData.BallID].atkInfoList[GM.Instance.playerData.GetBallLv()].atk;
        coinsMul = 1;

        ShooterLoadHelper[] shooterHelpers = GetComponents<ShooterLoadHelper>();
        foreach (var shooterHelper in shooterHelpers)
        {
            shooterHelper.OnShooterLoad(this);
        }
        SetFireHandler(useFireIndex);
        camOffset = transform.position - cam.position;
    }

    public void SetFireHandler(int index)
    {
        useFireIndex = index;
    }

    /// <summary>
    /// Only values above zero are counted down, so the -1 set by Load or GoDie means idle.
    /// </summary>
    [Header(" 道具剩余时间计数")]
    public float itemTimeCount;
    /// <summary>
    /// Active item: 0 triples attack, 1 triples fire rate, 2 switches to fire handler 1, -1 is
    /// none.
    /// </summary>
    public int itemID;
    /// <summary>
    /// Half of this times localScale.x is the half-width used to keep the player's edge inside the
    /// walls.
    /// </summary>
    public float pixelW;

    //玩家固有的x轴左右，在物体中的移动
    private void FixedUpdate()
    {
        //当时间大于0s
        if (itemTimeCount > 0)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so this counts seconds of
            // game time.
            itemTimeCount -= Time.deltaTime;
            // The hint plays during the last 2 seconds; on expiry item 2 returns fire handler 0
            // before itemID is cleared.
            if (itemTimeCount < 2)
            {
                itemHint.play = true;
                if (itemTimeCount < 0)
                {
                    //物品效果结束
                    if (itemID == 2) //超强
                    {
                        //恢复原来的
                        SetFireHandler(0);
                    }

                    itemID = -1;
                    itemHint.enabled = false;
                }
            }
        }
        // Height bonus of one point per 10 world units of y, truncated and floored at 0, e.g. y =
        // 57 gives 5.
        upSpeed = (int)(transform.position.y / 10);
        if (upSpeed < 0)
        {
            upSpeed = 0;
        }
        // Fires every fixed step with the current rate and attack, so item and height changes take
        // effect at once.
        fireHandlerGroups[useFireIndex].Fire(nowFireSpeed, nowAtk);

        //玩家移动。
        float x = pixelW * transform.localScale.x * 0.5f;//玩家占x宽度
        // Wall limit in the parent's local x: 5.4 divided by the parent's x scale, e.g. scale 2
        // gives ±2.7.
        float relativeScreenW = 5.4f / transform.parent.localScale.x;

        // The wall check comes before the burst countdown, so the step on which a burst ends still
        // spares the player.
        if (hyperEnergyBurstTime < 0)
        {
            if (transform.localPosition.x < -relativeScreenW || transform.localPosition.x > relativeScreenW)
            {
                //碰墙死亡
                GoDie();
                return;
            }
        }

        if (hyperEnergyBurstTime >= 0)
        {
            // On expiry the hint object is hidden and reparented to the player's parent, the star
            // clip stops, and the timer goes back to -1.
            hyperEnergyBurstTime -= Time.deltaTime;
            if (hyperEnergyBurstTime <= 0.0f)
            {
                GM.Instance.hyperEnergyBustHint.SetActive(false);
                GM.Instance.hyperEnergyBustHint.transform.SetParent(transform.parent);
                hyperEnergyBurstTime = -1;
                GM.Instance.StopStarClip();
            }
        }

        // Only a moving first touch steers. Any other phase, including a finger held still, clears
        // moveEnabled, so the next drag first records lastPoint without moving.
        if (Input.touchCount != 0 && Input.GetTouch(0).phase == TouchPhase.Moved)
        {
            if (moveEnabled)
            {
                // Finger travel since the last step as a fraction of screen width, e.g. 108 px on
                // a 1080 px screen gives 0.1, then scaled by deltaTime and touchMoveSpeed.
                float mulPoint = (Input.GetTouch(0).position.x - lastPoint);
                mulPoint /= Screen.width;
                //不要用world点计算
                tmpNewPoint = transform.localPosition + mulPoint * Time.deltaTime * Vector3.right * touchMoveSpeed;
                // Clamps the centre so that the player's edge stops at the wall limit.
                if (tmpNewPoint.x < -relativeScreenW + x)
                {
                    tmpNewPoint.x = -relativeScreenW + x;
                }
                else if (tmpNewPoint.x > relativeScreenW - x)
                {
                    tmpNewPoint.x = relativeScreenW - x;
                }
                
                // MovePosition expects world space, so the clamped local point goes through the
                // parent's transform.
                rigidbody2d.MovePosition(transform.parent.TransformPoint(tmpNewPoint));//GetWorld
            }
            else
            {
                moveEnabled = true;
            }

            lastPoint = Input.GetTouch(0).position.x;
        }
        else
        {
            moveEnabled = false;
        }
    }

    /// <summary>
    /// Climbs at upSpeed*0.05 + moveSpeed. During a burst this is multiplied by the seconds left,
    /// clamped to 1..5. Example: 3.2 s left, upSpeed 4, moveSpeed 2 gives 3.2 * 2.2 = 7.04 units
    /// per second.
    /// </summary>
    private void LateUpdate()
    {
        transform.position += (hyperEnergyBurstTime > 0 ? Mathf.Clamp(hyperEnergyBurstTime, 1, 5) : 1) * Vector3.up * Time.deltaTime * (upSpeed * 0.05f + moveSpeed);
        CameraFollow();
    }

    /// <summary>
    /// Setting the offset's x to the player's x pins the camera at world x 0, while y and z trail
    /// by the offset from Load. For example, player (3, 20, 0) with offset y 2, z 10 puts the
    /// camera at (0, 18, -10).
    /// </summary>
    public void CameraFollow()
    {
        //调整一下偏移
        camOffset.x = transform.position.x;//跟随墙面移动
        cam.position = transform.position - camOffset;
    }

    //玩家与障碍物碰撞处理
    private void OnCollisionEnter2D(Collision2D collision)
    {
        //检查碰撞对象是怪
        if (collision.transform.CompareTag("Enemy"))
        {
            // Contact matters only when the enemy is above damageHelper or a burst is active;
            // otherwise it is ignored.
            if (damageHelper.position.y < collision.transform.position.y || hyperEnergyBurstTime >= 0)
            {
                // Outside a burst the player dies unless invincibleCheck exists and returns true
                // for this collision; during a burst the enemy always dies.
                if ((invincibleCheck == null && hyperEnergyBurstTime < 0) || (invincibleCheck != null && !invincibleCheck.Invoke(collision) && hyperEnergyBurstTime < 0))
                {
                    //既不无敌，也不属于激光无敌
                    GoDie();
                }
                else
                {
                    //无敌状态，直接碰到对象进行击杀
                    Enemy hitEnemy = collision.transform.GetComponent<Enemy>();
                    //爆炸侠
                    if (hitEnemy == GM.Instance.takeBomb)
                    {
                        // Killing the enemy held in GM.takeBomb also clears that slot, calls
                        // UseBomb and hides bombObject.
                        hitEnemy.GoDie();
                        GM.Instance.takeBomb = null;
                        GM.Instance.UseBomb();
                        GM.Instance.bombObject.SetActive(false);
                    }
                    else
                    {
                        hitEnemy.GoDie();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Starts a burst lasting f seconds, which FixedUpdate counts down and LateUpdate uses to speed
    /// the climb.
    /// </summary>
    public void HyperEnergyBurstStart(float f)
    {
        //开始计时,
        hyperEnergyBurstTime = f;
        GM.Instance.PlayerStarClip();
    }

    /// <summary>
    /// Reports game over and disables this component, which stops FixedUpdate and LateUpdate. It
    /// also clears any active item, restoring fire handler 0 if item 2 was on.
    /// </summary>
    public void GoDie()
    {
        //death
        GM.Instance.GameOver();
        enabled = false;
        if (itemID != -1)
        {
            if (itemID == 2)
            {
                //恢复原来的
                SetFireHandler(0);
            }
            itemHint.enabled = false;
            itemTimeCount = -1;
            itemID = -1;
        }
    }

    /// <summary>
    /// Height bonus recomputed every fixed step; it raises both fire rate and climb speed.
    /// </summary>
    public float upSpeed;
    /// <param name="newitemID">道具ID，可以利用数组取数据</param>
    /// <param name="color">给提示的颜色</param>
    public void EquipItem(int newitemID, Color color)
    {
        // IDs 0 to 2 restart the timer at itemKeepTime; 0 and 1 drop item 2's handler and 2
        // selects handler 1. Any other ID leaves the timer as it was but still becomes itemID and
        // shows the hint.
        switch (newitemID)
        {
            case 0:
                itemTimeCount = itemKeepTime;
                if (itemID == 2)
                {
                    SetFireHandler(0);
                }
                break;
            case 1:
                itemTimeCount = itemKeepTime;
                if (itemID == 2)
                {
                    SetFireHandler(0);
                }
                break;
            case 2:
                itemTimeCount = itemKeepTime;
                SetFireHandler(1);
                break;
            default:
                break;
        }
        itemID = newitemID;
        itemHint.enabled = true;
        itemHint.sr.color = color;
    }

    /// <summary>
    /// True once a drag has a baseline in lastPoint.
    /// </summary>
    private bool moveEnabled;
    private float lastPoint;
}
