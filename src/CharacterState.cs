/*
 * Lists the movement states a character's CharState can take; PlayerController checks it.
 */
using UnityEngine;

public class CharacterState
{
	public enum States
	{
		Idle,
		Walk,
		Run,
		Jump,
		Roll,
        Climb,
        Blocked,
        OnLadder,
        Crouch,
        Slide,
        Vault,
        HalfClimb
    }
}
