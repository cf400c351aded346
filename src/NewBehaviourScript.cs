using UnityEngine;

/// <summary>
/// The runner's hero: its animator, speed and the run's shared movement values. level is the
/// track height the hero started at; mobU is set by the jump input (the Jump button or an up
/// swipe) until a respawn clears it, and the help-jump zones read it.
/// </summary>
public class NewBehaviourScript : MonoBehaviour
{
    public static NewBehaviourScript instance;
    public static Animator animator;
    public static float ForwardPerc;
    public static float _buf_ForwardPerc;
    public static float level;
    public static bool flag;
    public static bool roofJump;
    public static int bonusScore;
    public static float coefficient = 1f;

    public bool Female;
    public float SpeedBalance;
    public bool mobU;

    void Awake()
    {
        instance = this;
        animator = GetComponent<Animator>();
        level = transform.position.y;
    }

    void Update()
    {
        if (Input.GetButtonDown("Jump") || (Input.touchCount > 0 && Input.touches[0].deltaPosition.y > 0)) mobU = true;
    }

    public void ResetMob()
    {
        mobU = false;
    }
}
