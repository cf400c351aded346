/*
 * Turns player input or AI decisions into movement and action animations each frame while the game
 * is active. ModelManager events drive the active flag: it starts false, is set on EndStartGame,
 * and is cleared on StartGame, Win and Lose. Every active frame sends movement to MoveAbility.
 * Jump and crouch are read only when the character is grounded or on a ladder, and they go through
 * TopAction and BottomAction. Those refresh the wall and object detectors, pick the
 * highest-priority available BaseAnimation and announce the change through onChangeAnimation.
 */
using System.Collections.Generic;
using UnityEngine;

using Luminosity.IO;


public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Raised with the character's tag and the previous and new controller names each time an
    /// action animation starts.
    /// </summary>
    public delegate void ChangeAnimationEventHandler(string player, string prevAnimation, string currentAnimation);
    public static event ChangeAnimationEventHandler onChangeAnimation;
    public AnimationControllerStates animationControllerStates;
	public PlayerObjectObserver playerObjectObserver;
	public MoveAbility moveAbility;
	public ClimbingAbility climbAbility;
    public ClimbingSide climbingSide;
    public LadderAbility ladderAbility;
    public GridAbility gridAbility;
    public RoundGridAbility roundGridAbility;
    public CrouchController crouchController;
	private Vector3 CamForward;

	private string prevAnimation = string.Empty;
	private string currentAnimation = string.Empty;

    /// <summary>
    /// Candidates for crouch-button actions; HighAnimationControllers holds the jump-button ones.
    /// </summary>
    public BaseAnimation[] LowAnimationControllers;
    public BaseAnimation[] HighAnimationControllers;

    private bool active;

    private float vertical = 0;
    private float horizontal = 0;
    private float rotation = 0;
    private const float speed = 5f;
	private const float rotationSpeed = 4f;
    /// <summary>
    /// Added to positive forward input; Start loads it from the selected character's Speed data.
    /// </summary>
    private float speedBonus = 1;
    private void OnEnable()
    {
        ModelManager.WinEvent += Win;
        ModelManager.LoseEvent += Lose;
        ModelManager.StartGameEvent += StartGame;
        ModelManager.EndStartGameEvent += EndStartGame;
    }


    private void OnDisable()
    {
        ModelManager.WinEvent -= Win;
        ModelManager.LoseEvent -= Lose;
        ModelManager.StartGameEvent -= StartGame;
        ModelManager.EndStartGameEvent -= EndStartGame;
    }
    private void Win(int star)
    {
        active = false;
    }
    private void Lose()
    {
        active = false;
    }
    private void StartGame()
    {
        active = false;
    }
    private void EndStartGame()
    {
        active = true;
    }

    private void Start()
    {
        speedBonus = GameInfoParser.instance.GetCharacteristicInfoData((Characters)GameStats.GetCharacter(), CharacterData.Speed);
    }
    private void Update()
    {
        HandleInput();
    }

	private void HandleInput()
	{
        if (active)
        {
            MovementInput();

            // Jump and crouch are only read in these states, so their input is dropped while
            // airborne.
            if (playerObjectObserver.character.isAnimationGrounded() || playerObjectObserver.character.isAnimationClimbingLadder())
            {
                Jump();
                Crouch();
            }
        }
    }


    private void Jump()
    {
        if (playerObjectObserver.character.gameObject.tag == "Player")
        {
            // GetButton reports a held button, so TopAction runs again every frame while jump
            // stays down.
            TopAction(Luminosity.IO.InputManager.GetButton("Jump", Luminosity.IO.PlayerID.One));
        }
        else
        {
            if (playerObjectObserver.aiController != null)
            {
                TopAction(playerObjectObserver.aiController.GetJump());
            }
            else
            {
                TopAction(false);
            }
        }
    }

    private void Crouch()
    {
        if (playerObjectObserver.character.gameObject.tag == "Player")
        {
            // Passes pressed-this-frame as the trigger and held as the activity, so the press
            // frame tries a low action and later held frames keep the crouch controller active.
            BottomAction(Luminosity.IO.InputManager.GetButtonDown("Crouch", Luminosity.IO.PlayerID.One), Luminosity.IO.InputManager.GetButton("Crouch", Luminosity.IO.PlayerID.One));
        }
        else
        {
            if (playerObjectObserver.aiController != null)
            {
                // AI crouch is a trigger only; with activity false, every frame without a trigger
                // deactivates the crouch controller.
                BottomAction(playerObjectObserver.aiController.GetCrouch(), false);
            }
            else
            {
                BottomAction(false, false);
            }
        }
    }

	private void TopAction(bool trigger)
	{
        if (trigger)
        {
            // Refreshed first, before any early return, so later reads of wall and object results
            // this frame are current.
            playerObjectObserver.wallDetector.Check();
            playerObjectObserver.objectDetector.Check();

            // Being at a ladder, grid or round grid uses up the jump press without starting an
            // animation.
            if (playerObjectObserver.ladderDetector != null && playerObjectObserver.ladderDetector.isCheck)
            {
                return;
            }

            if (playerObjectObserver.gridDetector != null && playerObjectObserver.gridDetector.isCheck)
            {
                return;
            }

            if (playerObjectObserver.roundGridDetector != null && playerObjectObserver.roundGridDetector.isCheck)
            {
                return;
            }

            // While climbing, a ClimbingSide takes the press as a side jump; with only a
            // ClimbingAbility the press is ignored, and with neither it falls through to the
            // normal jump choice.
            if (playerObjectObserver.character.CharState == CharacterState.States.Climb)
            {
                if (climbingSide != null)
                {
                    climbingSide.OnJumpSidePressed();
                    return;
                }
                if (climbAbility != null)
                {
                    return;
                }
            }

            // IsBlocked is true when airborne or while a BaseAnimation reports playing, so actions
            // cannot overlap.
            if (playerObjectObserver.animationControllerStates.IsBlocked)
            {
                return;
            }

            // A result of -1 means no high controller can run now, and nothing happens.
            int id = GetAnimationIndexTarget(HighAnimationControllers);

            if (id != -1)
            {
                string animationControllerName = HighAnimationControllers[id].name;
                int animationIndex = HighAnimationControllers[id].IndexCurrentSelectAnimation;

                OnChangeAnimation(animationControllerName);

                HighAnimationControllers[id].RunAnimation();
            }
        }
    }

    private void BottomAction(bool trigger, bool activity)
    {
        if (trigger)
        {
            playerObjectObserver.wallDetector.Check();
            playerObjectObserver.objectDetector.Check();
            // Crouch pressed while climbing lets go of the wall instead of crouching.
            if (climbAbility != null && playerObjectObserver.character.CharState == CharacterState.States.Climb)
            {
                climbAbility.Drop();
                return;
            }
            if (playerObjectObserver.animationControllerStates.IsBlocked)
            {
                return;
            }

            int id = GetAnimationIndexTarget(LowAnimationControllers);

            if (id != -1)
            {
                string animationControllerName = LowAnimationControllers[id].name;
                int animationIndex = LowAnimationControllers[id].IndexCurrentSelectAnimation;

                OnChangeAnimation(animationControllerName);

                LowAnimationControllers[id].RunAnimation();
            }
        }
        else if (activity)
        {
            // A held button after the press frame keeps crouch active; Deactive runs on any frame
            // with neither a press nor a hold.
            playerObjectObserver.wallDetector.Check();
            playerObjectObserver.objectDetector.Check();
            crouchController.Active();
        }
        else
        {
            crouchController.Deactive();
        }
    }

    /// <summary>
    /// Returns the index of a controller whose HasRunAnimation is true and whose Priority is the
    /// highest among those, choosing at random between ties, or -1 when none can run. Example:
    /// available priorities 1, 3, 3 at indices 0, 2, 4 keep indices 2 and 4, and Random.Range(0, 2)
    /// gives 0 or 1 to pick one of them.
    /// </summary>
    private int GetAnimationIndexTarget(BaseAnimation[] animationControllers)
    {
        List<int> availableAnimationIndices = new List<int>();

        for (var i = 0; i < animationControllers.Length; i++)
        {
            bool isJumpAnimation = animationControllers[i].HasRunAnimation();

            if (isJumpAnimation)
            {
                availableAnimationIndices.Add(i);
            }
        }
        List<int> priorityAvailableAnimationIndices = new List<int>();

        // Starting at int.MinValue lets the first available controller set the bar even when its
        // priority is negative.
        int maxPriority = int.MinValue;
        for (var i = 0; i < availableAnimationIndices.Count; i++)
        {
            int index = availableAnimationIndices[i];
            if (animationControllers[index].Priority > maxPriority)
            {
                priorityAvailableAnimationIndices.Clear();
                maxPriority = animationControllers[index].Priority;
                priorityAvailableAnimationIndices.Add(availableAnimationIndices[i]);
            }
            else if (animationControllers[index].Priority == maxPriority)
            {
                priorityAvailableAnimationIndices.Add(availableAnimationIndices[i]);
            }
        }

        if (priorityAvailableAnimationIndices.Count > 0)
        {
            // The int overload of Random.Range excludes the upper bound, so ndx is always a valid
            // list index.
            int ndx = Random.Range(0, priorityAvailableAnimationIndices.Count);
            return priorityAvailableAnimationIndices[ndx];
        }

        return -1;
    }

    private void MovementInput()
    {
        if (moveAbility == null)
        {
            return;
        }
        if (playerObjectObserver.character.gameObject.tag != "Enemy")
		{

            // With look input, the stick strafes and the look axis turns; forward input gets
            // speedBonus added and is not smoothed.
            if(System.Math.Abs(InputManager.GetAxis("LookHorizontal", PlayerID.One)) > 0.01f)
            {
                vertical = InputManager.GetAxis("Vertical", PlayerID.One) > 0 ? 
                    InputManager.GetAxis("Vertical", PlayerID.One)  + speedBonus : 
                    InputManager.GetAxis("Vertical", PlayerID.One) ;
                horizontal = InputManager.GetAxis("Horizontal", PlayerID.One);
                rotation = InputManager.GetAxis("LookHorizontal", PlayerID.One);
            }
            else
            {
			    // Without look input, the horizontal stick steers the turn at four times its value
			    // instead of strafing.
			    horizontal = 0f;
			    rotation = InputManager.GetAxis("Horizontal", PlayerID.One) * rotationSpeed;
                      
                // Forward is full 1 + speedBonus whatever the stick amount, e.g. 2 when speedBonus is 1.
                float updatedVertical = InputManager.GetAxis("Vertical", PlayerID.One) > 0 ? 1 + speedBonus : InputManager.GetAxis("Vertical", PlayerID.One);

                // Speeding up forward, or backward input while already moving backward, takes
                // effect at once; anything else, such as releasing the stick, eases toward the
                // target. Example: vertical 2, target 0 and deltaTime 0.02 give 2 + (0 - 2) * 0.1
                // = 1.8.
                if ((updatedVertical > vertical && InputManager.GetAxis("Vertical", PlayerID.One) > 0) || (vertical < 0f && updatedVertical < 0))
			    {
				    vertical = updatedVertical;
			    }
                else
			    {
				    vertical = Mathf.Lerp(vertical, updatedVertical,  5f*Time.deltaTime);
                }
            }
        }
        else
		{
            // Enemies take forward speed from the AI if one is set and otherwise keep their last
            // vertical value; they never strafe or turn here.
            if(playerObjectObserver.aiController != null)
            {
                vertical = playerObjectObserver.aiController.GetSpeed();
            }
            horizontal = 0f;
			rotation = 0f;
		}

        // On a ladder, upward movement is cancelled while the top detector reports an overlap.
        if(playerObjectObserver.character.CharState == CharacterState.States.OnLadder && playerObjectObserver.topDetector.IsCheck && vertical > 0f)
        {
            vertical = 0f;
        }

        if (active)
        {
            moveAbility.MoveChar(horizontal, vertical, rotation);
        }
        else
        {
            moveAbility.MoveChar(0f, 0f, 0f);
        }
    }

    /// <summary>
    /// Keeps the last two controller names so listeners receive both the previous and the current
    /// action.
    /// </summary>
    private void OnChangeAnimation(string currentAnimation)
    {
        prevAnimation = this.currentAnimation;
        this.currentAnimation = currentAnimation;
        if (onChangeAnimation != null)
        {
            onChangeAnimation(playerObjectObserver.character.gameObject.tag, prevAnimation, this.currentAnimation);
        }
    }
}
