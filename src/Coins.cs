/*
 * Pickup coin. While the game is playing, it recycles itself once the player is more than
 * destoryDistance above it. On any trigger contact, it recycles itself and adds the player's coin
 * multiplier to GM's count.
 */
using UnityEngine;

public class Coins : MonoBehaviour
{
    public float destoryDistance;
    public float sqrPickDistance;

    private Transform myTransform;
    public Collider2D c2d;
    void Awake()
    {
        myTransform = transform;
        c2d = GetComponent<Collider2D>();
    }
    public float moveSpeed;
    // Update is called once per frame
    void Update()
    {
        if (GM.Instance.gameState == GameState.Playing)
        {
            var playerPos = GM.Instance.player.transform.localPosition;
            var myPos = transform.localPosition;
            if ((playerPos - myPos).y > destoryDistance)
            {
                GM.Instance.coinsPool.Recycle(this);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        GM.Instance.coinsPool.Recycle(this);
        // Each pickup adds coinsMul, so a multiplier of 2 gives 2 coins.
        GM.Instance.CoinsCount += GM.Instance.player.coinsMul;
        GM.Instance.PlayEatCoinsClip();
    }
}
