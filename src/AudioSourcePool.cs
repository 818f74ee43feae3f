/*
 * Pools AudioSource components on this object. Start creates count idle sources, and Play takes
 * the first idle one, or adds a new one when none are idle, and moves it to the playing list.
 * Update moves every source that has finished back to the idle list.
 */
using System.Collections.Generic;
using UnityEngine;



public class AudioSourcePool : MonoBehaviour
{
    public int count;
    [SerializeField]
    private List<AudioSource> stopList = new List<AudioSource>();

    [SerializeField]
    List<AudioSource> playingList = new List<AudioSource>();
    private void Start()
    {
        for (int i = 0; i != count; i++)
        {
            var newItem = gameObject.AddComponent<AudioSource>();
            newItem.playOnAwake = false;
            stopList.Add(newItem);
        }
    }

    public void Play(AudioClip clip, float volume = 1)
    {
        if (stopList.Count == 0)
        {
            var newItem = gameObject.AddComponent<AudioSource>();
            playingList.Add(newItem);
            newItem.PlayOneShot(clip, volume);
        }
        else
        {
            playingList.Add(stopList[0]);
            stopList[0].PlayOneShot(clip, volume);
            stopList.RemoveAt(0);
        }
    }

    private void Update()
    {
        var i = 0;
        // The index advances only when nothing is removed, because RemoveAt shifts the next source
        // into slot i.
        while (i != playingList.Count)
        {
            if (!playingList[i].isPlaying)
            {
                stopList.Add(playingList[i]);
                playingList.RemoveAt(i);
            }
            else
            {
                i++;
            }
        }
    }
}
