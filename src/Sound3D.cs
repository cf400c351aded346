/*
 * Asset created from the editor menu that holds movement clip settings. It has arrays for
 * footsteps on each surface and for climbing, from which Sound3DPlayer picks one entry at random,
 * plus one fixed entry for each move.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Sound3D", menuName = "Sound3D", order = 1)]
public class Sound3D : ScriptableObject
{
    /// <summary>
    /// Every surface and climb array needs at least one entry, because an empty array makes the
    /// random pick throw.
    /// </summary>
    public AudioClipSettings[] sand;

    public AudioClipSettings[] concrete;

    public AudioClipSettings[] wood;

    public AudioClipSettings[] metal;

    public AudioClipSettings[] climbStairs;

    public AudioClipSettings[] climbGrid;

    public AudioClipSettings cartwheel;

    public AudioClipSettings jump1;

    public AudioClipSettings jump2;

    public AudioClipSettings bigJump;

    public AudioClipSettings butterflyTwirl;

    public AudioClipSettings frontFlip;

    public AudioClipSettings frontTwistFlip;

    public AudioClipSettings spinFlipKick;

    public AudioClipSettings flip1;

    public AudioClipSettings flip2;

    public AudioClipSettings halfClimb1;

    public AudioClipSettings halfClimb2;

    public AudioClipSettings slide1;

    public AudioClipSettings slide2;

    public AudioClipSettings roll;

    public AudioClipSettings jogJump1;

    public AudioClipSettings jogJump2;

    public AudioClipSettings runJump;

    public AudioClipSettings jumpRoll;

    public AudioClipSettings jumpTwirl;
}
