using System;
using UnityEngine;

/// <summary>
/// A clip with its own volume factor.
/// </summary>
[Serializable]
public class AudioClipSettings
{
    public AudioClip clip;
    public float volume = 1f;
}
