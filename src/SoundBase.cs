/*
 * Plays clips through one AudioSource on a static Instance set in Awake. The time-locked call
 * keeps each clip's last accepted Time.time; a call inside the lock is dropped without resetting
 * it, so with a 0.5-second lock, calls at 0, 0.3 and 0.6 play only at 0 and 0.6.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundBase : MonoBehaviour
{
    public static SoundBase Instance;
    public AudioSource audioSource;
    public AudioClip click;
    public AudioClip collect;
    public AudioClip tapPlant;
    private Dictionary<AudioClip, float> lastPlayed = new Dictionary<AudioClip, float>();

    private void Awake()
    {
        Instance = this;
    }

    public static void PlayOneShot(AudioClip clip, float volume = 1)
    {
        Instance.audioSource.PlayOneShot(clip, volume);
    }

    /// <summary>
    /// Plays the clip unless it played less than the given seconds ago.
    /// </summary>
    public static void PlayOneShotTimeLock(AudioClip clip, float seconds)
    {
        if (Instance.lastPlayed.TryGetValue(clip, out float time) && Time.time - time < seconds)
        {
            return;
        }
        Instance.lastPlayed[clip] = Time.time;
        PlayOneShot(clip);
    }
}
