using System.Collections;

using UnityEngine;

public class AudioFader
{
    // Lowers the volume to 0 over time, then stops the source and gives it its volume back.
    public static IEnumerator FadeOut(AudioSource audioSource, float time)
    {
        if (audioSource == null)
        {
            yield break;
        }

        float startVolume = audioSource.volume;

        while (audioSource != null && audioSource.volume > 0)
        {
            audioSource.volume -= startVolume * Time.deltaTime / time;
            yield return null;
        }

        if (audioSource == null)
        {
            yield break;
        }

        audioSource.Stop();
        audioSource.volume = startVolume;
    }

    // Raises the volume from 0 to volume over time.
    public static IEnumerator FadeIn(AudioSource audioSource, float volume, float time)
    {
        if (audioSource == null)
        {
            yield break;
        }

        audioSource.volume = 0;

        while (audioSource != null && audioSource.volume < volume)
        {
            audioSource.volume += volume * Time.deltaTime / time;
            yield return null;
        }

        if (audioSource != null)
        {
            audioSource.volume = volume;
        }
    }
}
