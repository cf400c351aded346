/*
 * ScriptableObject asset holding animation clips plus animator layer, state, name and parameter
 * strings.
 */
using UnityEngine;

public class BaseAnimations : ScriptableObject
{
	public AnimationClip[] animationClips;
	public string animatorLayerName = string.Empty;
	public string animatorStateName = string.Empty;
	public string animationName = string.Empty;
	public string animationParameter = string.Empty;
}
