using UnityEngine;

/// <summary>
/// The runner's hero: its animator, speed and the run's shared movement values. level is the
/// track height the hero started at; mobU is the jump input the help-jump zones read.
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

    public void ResetMob()
    {
        mobU = false;
    }
}
