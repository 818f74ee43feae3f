/*
 * Returns itself to GM's hit-effect pool once its particle system stops playing.
 */
using UnityEngine;

public class BallHitEffect : MonoBehaviour
{
    public ParticleSystem ps;


    private void Update()
    {
        if (ps.isPlaying == false)
            GM.Instance.ballHitEffectPool.Recycle(this);
    }
}
