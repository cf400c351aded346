/*
 * Holds the clip pairs an override controller reports, so a clip can be read or replaced by the
 * name of the original clip it overrides.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The override pairs of an AnimatorOverrideController, reachable by the original clip's name.
/// </summary>
public class AnimationClipOverrides : List<KeyValuePair<AnimationClip, AnimationClip>>
{
    public AnimationClipOverrides(int capacity) : base(capacity) { }

    public AnimationClip this[string name]
    {
        get
        {
            int index = FindIndex(x => x.Key.name.Equals(name));
            return index != -1 ? this[index].Value : null;
        }
        set
        {
            // The first pair with that name wins. An unknown name is ignored. The pair is rebuilt
            // because a KeyValuePair can't change in place.
            int index = FindIndex(x => x.Key.name.Equals(name));
            if (index != -1)
            {
                this[index] = new KeyValuePair<AnimationClip, AnimationClip>(this[index].Key, value);
            }
        }
    }
}
