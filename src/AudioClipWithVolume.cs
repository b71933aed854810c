using System;
using UnityEngine;

[Serializable]
public class AudioClipWithVolume
{
    public AudioClip clip;
    public float volume = 1;
}
