/*
 * Asset created from the editor menu that holds the clip settings AudioManager plays for PlayTap,
 * PlayCounter and the other UI sounds.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Sound2D", menuName = "Sound2D", order = 1)]
public class Sound2D : ScriptableObject
{
    public AudioClipSettings click;

    public AudioClipSettings counter;

    public AudioClipSettings drumRollFinish;

    public AudioClipSettings lvlup;

    public AudioClipSettings menuBuy;

    public AudioClipSettings menuBuyFail;

    public AudioClipSettings checkPoint;
}
