using UnityEngine;

/// <summary>
/// Plays sounds through the AudioSource on this object; looped sounds get an AudioSource of their own.
/// </summary>
public class SfxManagerBase<T> : SingletonMonoBehaviour<T> where T : MonoBehaviour
{
    protected virtual void Awake()
    {
    }

    protected void PlaySound(AudioClipWithVolume sound)
    {
        audio.PlayOneShot(sound.clip, sound.volume);
    }

    /// <summary>
    /// Plays one sound of the group, picked at random.
    /// </summary>
    protected void PlaySound(AudioClipWithVolume[] soundGroup)
    {
        PlaySound(soundGroup.RandomElement());
    }

    protected AudioSource CreateAudioSource(AudioClipWithVolume sound)
    {
        AudioSource audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.clip = sound.clip;
        audioSource.volume = sound.volume;
        audioSource.loop = true;
        return audioSource;
    }

    protected bool IsAudioSourcePlaying(AudioSource audioSource)
    {
        return audioSource.isPlaying;
    }

    protected void SetAudioSourcePlaying(AudioSource audioSource, bool playing)
    {
        if (playing)
        {
            audioSource.Play();
        }
        else
        {
            audioSource.Stop();
        }
    }
}
