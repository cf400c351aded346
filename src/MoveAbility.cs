/*
 * Turns movement and turn input into character state, animator parameters and a yaw rotation.
 * MoveChar sets Idle or Walk on the ground, stores the input in this component's local space,
 * feeds damped animator floats, and accumulates a target yaw that the transform slerps toward.
 * While the character is blocked or on a ladder, the yaw tracks the current rotation instead.
 */
using Luminosity.IO;
using UnityEngine;

public class MoveAbility : CharAbility
{
    private Vector3 originalRotation;

    [HideInInspector]
    public Vector3 Move;
    private float characterRotation = 0;
    private float stationaryTurnSpeed = 20;
    private float movingTurnSpeed = 20;
    private float speed = 20;

    [Tooltip("How much a slope influences the movement speed. Higher values make harder to walk on slopes")]
    [Range(0f, 1f)]
    public float slopeInfluenceOnMovement = 0.1f;


    void Start()
    {
       // Seeds the accumulated yaw from the starting rotation.
       originalRotation = playerObjectObserver.character.transform.eulerAngles;
    }

    public void MoveChar(float movementX, float movementZ, float rotation)
    {

        // On desktop the turn input is scaled by five, so an input of 1 with turn speed 20 turns
        // the target 100 degrees per second.
        if (!DesktopManager.instance.IsMobile)
        {
            rotation *= 5f;
        }
        
       Vector3 move = new Vector3(movementX, 0 , movementZ);
       // The ground state is decided from the raw input before clamping.
       SetCharacterStateOnGround(move);



        // Clamping keeps diagonal input from exceeding unit length.
        if (move.magnitude > 1f)
            move.Normalize(); 

        move = transform.InverseTransformDirection(move);
        this.Move = move;

        // By default the move is blended 10 percent toward its projection onto the ground plane.
        Vector3 slopedMove = Vector3.ProjectOnPlane(move, playerObjectObserver.character.groundNormal);
        move = Vector3.Lerp(move, slopedMove, slopeInfluenceOnMovement);

        // Speed uses the unclamped input, so a diagonal input of (1, 1) gives about 1.41.
        Vector2 vel = new Vector2(movementX, movementZ);
        float movSpeed = vel.magnitude;

        if (!playerObjectObserver.character.IsCoroutinePlaying)
        {
            playerObjectObserver.characterAnimator.SetFloat(
                "MovementX", movementX, 0.1f, Time.deltaTime);

            playerObjectObserver.characterAnimator.SetFloat(
                "MovementZ", movementZ, 0.1f, Time.deltaTime);

            // Maps the -1 to 1 forward input into 0 to 1: -1 gives 0, and 0 gives 0.5.
            playerObjectObserver.characterAnimator.SetFloat(
                "MovementLadderZ", (movementZ + 1) * 0.5f, 0.1f, Time.deltaTime);

            playerObjectObserver.characterAnimator.SetFloat(
                "MovementSpeed", movSpeed, 0.1f, Time.deltaTime);
        }
        else
        {
            // While a coroutine is positioning the character, all movement parameters ease to
            // zero.
            playerObjectObserver.characterAnimator.SetFloat(
                "MovementX", 0, 0.1f, Time.deltaTime);

            playerObjectObserver.characterAnimator.SetFloat(
                "MovementZ", 0, 0.1f, Time.deltaTime);

            playerObjectObserver.characterAnimator.SetFloat(
                "MovementLadderZ", 0, 0.1f, Time.deltaTime);

            playerObjectObserver.characterAnimator.SetFloat(
                "MovementSpeed", 0, 0.1f, Time.deltaTime);
        }
        
        float rot = 0f;
        

        if (movSpeed <= 0.5f)
        {
            rot = rotation * stationaryTurnSpeed;

        }
        else
        {
            rot = rotation * movingTurnSpeed;
        }


        float currentRotation = playerObjectObserver.characterAnimator.GetFloat("Rotation");

        if (!playerObjectObserver.animationControllerStates.IsBlocked && playerObjectObserver.character.CharState != CharacterState.States.OnLadder )
        {
            originalRotation.y += rot * Time.deltaTime;
            playerObjectObserver.character.transform.rotation = Quaternion.Slerp(playerObjectObserver.character.transform.rotation,  Quaternion.Euler(originalRotation), speed * Time.deltaTime);
            currentRotation = Mathf.Lerp(currentRotation, rot, Time.deltaTime * 10f);
        }
        else
        {
            // Resyncing here keeps the accumulated yaw from snapping the character back once
            // control returns.
            originalRotation = playerObjectObserver.character.transform.eulerAngles;
            currentRotation = Mathf.Lerp(currentRotation, 0, Time.deltaTime * 10f);
        }

            playerObjectObserver.characterAnimator.SetFloat("Rotation", currentRotation);
    }

    /// <summary>
    /// Only grounded characters outside Roll, Climb, Blocked and OnLadder are switched: to Idle for
    /// zero input and to Walk otherwise.
    /// </summary>
    private void SetCharacterStateOnGround(Vector3 move)
    {
        if (playerObjectObserver.character.isGrounded &&
                playerObjectObserver.character.CharState != CharacterState.States.Roll &&
            playerObjectObserver.character.CharState != CharacterState.States.Climb &&
            playerObjectObserver.character.CharState != CharacterState.States.Blocked &&
            playerObjectObserver.character.CharState != CharacterState.States.OnLadder)
        {
            if (Mathf.Approximately(move.magnitude, 0))
            {
                playerObjectObserver.character.ChangeState(CharacterState.States.Idle);
            }
            else
            {
                playerObjectObserver.character.ChangeState(CharacterState.States.Walk);
            }
        }
    }
}
