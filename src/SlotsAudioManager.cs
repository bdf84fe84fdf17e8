/*
 * Lazily creates one GameObject carrying an AudioSource and this component, then reuses it. Play
 * waits delay seconds and plays the clip once at volume. It then waits length seconds, as given by
 * the caller rather than read from the clip, before calling onComplete if one is given. After the
 * object is destroyed, Unity's null comparison makes the next access build a new one.
 */
using System;
using System.Collections;
using UnityEngine;

public class SlotsAudioManager : MonoBehaviour
{
    private static SlotsAudioManager instance;

    public static SlotsAudioManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject audio = new GameObject("SlotsAudioManager");
                audio.AddComponent<AudioSource>();
                instance = audio.AddComponent<SlotsAudioManager>();
            }
            return instance;
        }
    }

    public void Play(AudioClip clip, float volume, float delay, float length, Action onComplete)
    {
        StartCoroutine(PlayClip(clip, volume, delay, length, onComplete));
    }

    private IEnumerator PlayClip(AudioClip clip, float volume, float delay, float length, Action onComplete)
    {
        yield return new WaitForSeconds(delay);
        GetComponent<AudioSource>().PlayOneShot(clip, volume);

        yield return new WaitForSeconds(length);
        if (onComplete != null)
        {
            onComplete();
        }
    }
}
