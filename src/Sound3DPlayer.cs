/*
 * Plays player sounds on pooled objects. Step and climb calls pick a random Sound3D entry by the
 * surface below or ahead, and move calls use fixed entries. Every path ends in SoundCall, which
 * takes an element from soundPool and puts it under soundPool.place. SoundCall then plays the
 * settings on its AudioSource through AudioManager.Instance and passes the clip length to the
 * pool's DestroyBar.
 */
using UnityEngine;

public class Sound3DPlayer : MonoBehaviour
{
    [SerializeField]
    private Sound3D sound3D;

    [SerializeField]
    private SoundPool soundPool;

    [SerializeField]
    private GameObject soundPrefab;

    [SerializeField]
    private PlayerObjectObserver playerObjectObserver;

    [SerializeField]
    private LayerMask ladderLayer;

    /// <summary>
    /// Holds only the latest pooled element, and each SoundCall overwrites it.
    /// </summary>
    private GameObject sound;

    public void PlaySteps(string key)
    {
        // Without a hit from the bottom detector, no step sound plays.
        if (playerObjectObserver.bottomDetector.IsCheck)
        {
            // Any tag other than the four listed falls back to the concrete steps.
            switch (playerObjectObserver.bottomDetector.tag)
            {
                case "Sand":
                    SoundCall(sound3D.sand[UnityEngine.Random.Range(0, sound3D.sand.Length)]);
                    break;
                case "Wood":
                    SoundCall(sound3D.wood[UnityEngine.Random.Range(0, sound3D.wood.Length)]);
                    break;
                case "Concrete":
                    SoundCall(sound3D.concrete[UnityEngine.Random.Range(0, sound3D.concrete.Length)]);
                    break;
                case "Metal":
                    SoundCall(sound3D.metal[UnityEngine.Random.Range(0, sound3D.metal.Length)]);
                    break;
                default:
                    SoundCall(sound3D.concrete[UnityEngine.Random.Range(0, sound3D.concrete.Length)]);
                    break;
            }
        }
    }

    public void PlayClimbLadder(string key)
    {
        RaycastHit hitInfo;
        // The ray runs forward with no distance limit against ladderLayer only. With no hit, the
        // call stays silent.
        if (Physics.Raycast(transform.position, transform.forward, out hitInfo, Mathf.Infinity, ladderLayer))
        {
            // Grid and any unlisted tag use the grid sounds, and only Ladder uses the stairs set.
            switch (hitInfo.transform.tag)
            {
                case "Grid":
                    SoundCall(sound3D.climbGrid[UnityEngine.Random.Range(0, sound3D.climbGrid.Length)]);
                    break;
                case "Ladder":
                    SoundCall(sound3D.climbStairs[UnityEngine.Random.Range(0, sound3D.climbStairs.Length)]);
                    break;
                default:
                    SoundCall(sound3D.climbGrid[UnityEngine.Random.Range(0, sound3D.climbGrid.Length)]);
                    break;
            }
        }
    }

    public void Cartwheel(string key)
    {
        SoundCall(sound3D.cartwheel);
    }

    public void Jump1(string key)
    {
        SoundCall(sound3D.jump1);
    }

    public void Jump2(string key)
    {
        SoundCall(sound3D.jump2);
    }

    public void BigJump(string key)
    {
        SoundCall(sound3D.bigJump);
    }

    public void ButterflyTwirl(string key)
    {
        SoundCall(sound3D.butterflyTwirl);
    }

    public void FrontFlip(string key)
    {
        SoundCall(sound3D.frontFlip);
    }

    public void FrontTwistFlip(string key)
    {
        SoundCall(sound3D.frontTwistFlip);
    }

    public void SpinFlipKick(string key)
    {
        SoundCall(sound3D.spinFlipKick);
    }

    public void Flip1(string key)
    {
        SoundCall(sound3D.flip1);
    }

    public void Flip2(string key)
    {
        SoundCall(sound3D.flip2);
    }

    public void HalfClimb1(string key)
    {
        SoundCall(sound3D.halfClimb1);
    }

    public void HalfClimb2(string key)
    {
        SoundCall(sound3D.halfClimb2);
    }

    public void Slide1(string key)
    {
        SoundCall(sound3D.slide1);
    }

    public void Slide2(string key)
    {
        SoundCall(sound3D.slide2);
    }

    public void Roll(string key)
    {
        SoundCall(sound3D.roll);
    }

    public void JogJump1(string key)
    {
        SoundCall(sound3D.jogJump1);
    }

    public void JogJump2(string key)
    {
        SoundCall(sound3D.jogJump2);
    }

    public void RunJump(string key)
    {
        SoundCall(sound3D.runJump);
    }

    public void JumpRoll(string key)
    {
        SoundCall(sound3D.jumpRoll);
    }

    public void JumpTwirl(string key)
    {
        SoundCall(sound3D.jumpTwirl);
    }

    private void SoundCall(AudioClipSettings audioClipSetting)
    {
        sound = soundPool.GetPoolElement(soundPrefab, 0);
        // Parenting the element to soundPool.place and resetting its local position and scale puts
        // the sound at the pool's anchor, however the element was left before.
        sound.transform.parent = soundPool.place;
        sound.transform.localPosition = Vector3.zero;
        sound.transform.localScale = Vector3.one;
        // Elements without an AudioSource are left in place and never passed to DestroyBar.
        if ((bool)sound.GetComponent<AudioSource>())
        {
            AudioManager.Instance.Play(audioClipSetting, sound.GetComponent<AudioSource>());
            // The clip is read only after Play has assigned it, so the length is that of the sound
            // just started. For example, a 1.2 s step passes 1.2.
            soundPool.DestroyBar(sound, sound.GetComponent<AudioSource>().clip.length);
        }
    }
}
