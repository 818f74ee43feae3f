/*
 * Particle effect that plays at a given position and returns itself to GM's boom-effect pool once
 * its particles have stopped.
 */
using UnityEngine;
public class BoomEffect : MonoBehaviour
{
    private ParticleSystem ps;
    private ParticleSystem.MainModule mainModule;

    private void Awake()
    {
        ps = GetComponent<ParticleSystem>();
        mainModule = ps.main;
    }

    public void PlayEffect(Color color, Vector3 position)
    {
        transform.position = position;
        ps.Play();
    }

    private void Update()
    {
        if (ps.isStopped)
        {
            GM.Instance.boomEffectPool.Recycle(this);
        }
    }
}
