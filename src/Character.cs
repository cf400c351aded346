using UnityEngine;
using UnityEngine.Events;

public class Character: MonoBehaviour
{   
    /// <summary>
    /// Null is the value that means no identification.
    /// </summary>
    public enum Identification
    {
        Player,
        Enemy1,
        Enemy2,
        Enemy3,
        Enemy4,
        Null
    }
    
    public enum State
    {
        Crouching,
        Normal,
        Climbing,
        Clinging,
        Airborne,
        Action,
        Dead,
        Climb,
        Dive,
        Flip,
        Jump,
        JumpDown,
        JumpUp,
        Slide
    }
}
