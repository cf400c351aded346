/*
 * Drives the focus blur of a camera filter from the player's animator: blur builds while the
 * player runs forward and drains fast when they slow, climb or cling. Start caches the animator
 * and filter that Update reads each frame.
 */
using UnityEngine;
using EZCameraShake;

public class CameraEffect : MonoBehaviour {

    Animator animPlayer;
    CameraFilterPack_Blur_Focus camFilterBlur;
    public float maxBlur;
    public float minBlur;
    public float speedChangeBlur;
    
    void Start () {
        Init();
    }

    // One jolt of the main camera, up to power along each axis.
    public static void Shake(Vector3 power)
    {
        Camera.main.transform.position += Vector3.Scale(Random.insideUnitSphere, power);
    }

    void Init()
    {
        animPlayer = GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>();
        camFilterBlur = GetComponent<CameraFilterPack_Blur_Focus>();
    }
    void Update()
    {
        // Grows by speedChangeBlur per second; with speed 2 at 50 fps, each frame adds 0.04.
        if (camFilterBlur.ChangeSize<maxBlur && animPlayer.GetFloat("Forward") > 0.9f && !animPlayer.GetBool("Climb") && !animPlayer.GetBool("Cling"))
        { 
            camFilterBlur.ChangeSize += Time.deltaTime * speedChangeBlur;
        }
        else
        {
            if (camFilterBlur.ChangeSize > minBlur)
            {
                // Checked again because the else branch is also reached when blur sits at maxBlur
                // while still running, where it holds. Draining is twenty times faster, 0.8 per
                // frame in the same example.
                if (animPlayer.GetFloat("Forward") <= 0.9f || animPlayer.GetBool("Climb") || animPlayer.GetBool("Cling")){
                    camFilterBlur.ChangeSize -= Time.deltaTime * speedChangeBlur * 20;
                }
            }
        }
    }
}
