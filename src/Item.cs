using UnityEngine;

/// <summary>
/// Item pickup; id is its GM.itemPool index and the id Player.EquipItem takes, color tints the hint.
/// </summary>
public class Item : MonoBehaviour
{
    public int id;
    public Color color;
    public float destoryDistance = 20;

    private void Update()
    {
        // As Coins does: recycled once the player is destoryDistance above it.
        if (GM.Instance.gameState == GameState.Playing && (GM.Instance.player.transform.localPosition - transform.localPosition).y > destoryDistance)
        {
            GM.Instance.itemPool[id].Recycle(this);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        GM.Instance.player.EquipItem(id, color);
        GM.Instance.PlayEatItemClip();
        GM.Instance.itemPool[id].Recycle(this);
    }
}
