using System.Collections;
using UnityEngine;

/// <summary>
/// Plays a clip after a delay, and runs the callback once the clip is over.
/// </summary>
public class SoundEventManager : MonoBehaviour
{
    private static SoundEventManager instance = null;
    public static SoundEventManager I
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.FindObjectOfType<SoundEventManager>();
            }
            return instance;
        }
    }

    public void Play(AudioClip clip, float delay)
    {
        Play(clip, null, delay);
    }

    public void Play(AudioClip clip, System.Action callback, float delay)
    {
        StartCoroutine(PlayRoutine(clip, callback, delay));
    }

    IEnumerator PlayRoutine(AudioClip clip, System.Action callback, float delay)
    {
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }
        GetComponent<AudioSource>().PlayOneShot(clip);
        if (callback != null)
        {
            yield return new WaitForSeconds(clip.length);
            callback();
        }
    }
}
