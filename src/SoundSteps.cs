/*
 * Asset holding footstep clip sets per surface and climbing clip sets, created from the editor
 * asset menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SoundSteps", menuName = "SoundSteps", order = 1)]
public class SoundSteps : ScriptableObject {

	public AudioClip[] footstepsSand;
	public AudioClip[] footstepsConcrete;
	public AudioClip[] footstepsWood;
	public AudioClip[] footstepsMetal;
	public AudioClip[] climbStairs;
	public AudioClip[] climbGrid;

}
