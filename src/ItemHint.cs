using UnityEngine;

/// <summary>
/// The held item's hint on the player: sr shows while enabled and blinks while play is set.
/// </summary>
public class ItemHint : MonoBehaviour
{
    public SpriteRenderer sr;
    public bool play;
    /// <summary>
    /// Blinks per second.
    /// </summary>
    public float blinkSpeed = 4;

    private void OnEnable()
    {
        play = false;
        sr.enabled = true;
    }

    private void OnDisable()
    {
        sr.enabled = false;
    }

    private void Update()
    {
        if (play)
        {
            sr.enabled = Mathf.PingPong(Time.time * blinkSpeed * 2, 1) > 0.5f;
        }
    }
}
