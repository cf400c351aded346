/*
 * On state entry, writes random trick indices or jump-variant values into animator parameters.
 * Slide states set only the slide index; other states may set the trick index and the jump
 * variant.
 */
using UnityEngine;

public class GenerateJumps : StateMachineBehaviour
{
    [Space]
    [SerializeField]
    private bool LowSpeed;
    [SerializeField]
    private bool HighSpeed;
    [Space]
    [SerializeField]
    private bool useLevel;

    [SerializeField]
    private bool generateSlides;

    System.Random rand = new System.Random();
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        GenerateJumpLowID(animator);
    }

    private void GenerateJumpLowID(Animator animator)
    {
        if (generateSlides)
        {
            if (useLevel)
                animator.SetInteger(AIParameter.TrickSlideIndexInt.ToString(), new System.Random().Next(0, GetMaxValue(true)));

            return;
        }

        if (useLevel)
            animator.SetInteger(AIParameter.TrickJumpIndexInt.ToString(), 
                new System.Random().Next(0,GetMaxValue(false)));

        // System.Random.Next excludes its upper bound, so HighSpeed picks 0 to 2 and LowSpeed
        // picks 0 to 1. If both are set, LowSpeed's value is written last and stays.
        if (HighSpeed)
            animator.SetFloat(AIParameter.JumpLowID.ToString(), new System.Random().Next(0, 3));

        if (LowSpeed)
            animator.SetFloat(AIParameter.JumpLowID.ToString(), new System.Random().Next(0, 2));
    }

    private int GetMaxValue(bool isSlide)
    {
        // System.Random.Next excludes this upper bound. With tempTricksLevel 3, slides get
        // (3+1)/2+1 = 3, so indices 0 to 2, while jumps get 3/2+1 = 2, so indices 0 to 1.
        if(isSlide)
            return (InitExpPreferences.tempTricksLevel + 1) / 2 + 1;
        return (InitExpPreferences.tempTricksLevel) / 2 + 1;
    }
}
