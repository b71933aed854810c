/*
 * Plays the game's sound effects through its base class. Button hover and click each use a single
 * clip, one group of clips goes through the array overload, and one looping source is started,
 * stopped or queried by PlayLoopedSoundExample.
 */
using UnityEngine;

/// <summary>
/// Kümmert sich um Sound Effekte im Spiel.
/// </summary>
public class SfxManager : SfxManagerBase<SfxManager>
{
    [SerializeField]
    private AudioClipWithVolume buttonHovered;
    [SerializeField]
    private AudioClipWithVolume buttonClicked;

    [SerializeField]
    private AudioClipWithVolume[] soundEffectGroupExample;

    [SerializeField]
    private AudioClipWithVolume loopedSoundExample;
    private AudioSource loopedSoundExampleAudioSource;

    public bool PlayLoopedSoundExample
    {
        get { return IsAudioSourcePlaying(loopedSoundExampleAudioSource); }
        set { SetAudioSourcePlaying(loopedSoundExampleAudioSource, value); }
    }

    protected override void Awake()
    {
        base.Awake();

        // The looping source exists only after Awake, after base setup, so PlayLoopedSoundExample
        // must not be used earlier.
        loopedSoundExampleAudioSource = CreateAudioSource(loopedSoundExample);
    }

    public void PlayButtonClicked()
    {
        PlaySound(buttonClicked);
    }

    public void PlayButtonHovered()
    {
        PlaySound(buttonHovered);
    }

    public void PlaySoundEffectGroupExample()
    {
        PlaySound(soundEffectGroupExample);
    }
}
