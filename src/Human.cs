/*
 * Holds only two nested enums, an identification list ending in Null and a list of body states;
 * the class itself has no behaviour.
 */
using UnityEngine;

public class Human : MonoBehaviour
{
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
        Dead
    }
}
