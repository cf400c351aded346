using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Base class for all the animations
/// </summary>
public abstract class BaseAnimation : MonoBehaviour
{

    #region Variables
    /// <summary>
    /// Must be assigned before Start, which reads the character and its animator.
    /// </summary>
    public PlayerObjectObserver playerObjectObserver;
    #region Events
    public delegate void AnimationIsPlayingEventHandler(string player, bool isPlaying);
    /// <summary>
    /// Static, so one subscriber hears every character. The string passed is the character's tag.
    /// </summary>
    public static event AnimationIsPlayingEventHandler onAnimationPlayingState;
    #endregion
    #region Public Properties
    public string AnimatorLayerName
    {
        get
        {
            return animatorLayerName;
        }
    }

    /// <summary>
    /// Used to set UpperBody/UpperBodyWhenPoleGrabbing when GroundSlidingAnimation is not playing
    /// </summary>
    public string AnimatorStateName
    {
        get
        {
            return animatorStateName;
        }
        set
        {
            animatorStateName = value;
        }
    }

    public string AnimationName
    {
        get
        {
            return animationName;
        }
    }

    public string AnimationParameter
    {
        get
        {
            return animationParameter;
        }
        set
        {
            animationParameter = value;
        }
    }

    /// <summary>
    /// Gets or sets the animation parameters.
    /// </summary>
    /// <value>The animation parameters.</value>
    public AnimationParameters AnimationParameters
    {
        get
        {
            return animationParameters;
        }
        set
        {
            animationParameters = value;
        }
    }

    /// <summary>
    /// Priority in the Animation Controller
    /// </summary>
    public int Priority
    {
        get
        {
            return priority;
        }
    }

    /// <summary>
    /// Indicates if Animation is running or not
    /// </summary>
    public bool IsPlaying
    {
        get
        {
            return isPlaying;
        }
    }

    /// <summary>
    /// The index animation in the list animationParameters.items
    /// </summary>
    public int IndexCurrentSelectAnimation
    {
        get
        {
            return indexCurrentSelectAnimation;
        }
    }
    #endregion

    #region Private Variables
    protected AnimatorStateInfo animatorInfo;
    protected AnimationClip targetClip;
    [SerializeField]
    protected AnimationParameters animationParameters;

    protected AnimationClipOverrides clipOverrides;

    /// <summary>
    /// Used to properly determine animation priority
    /// </summary>
    [SerializeField]
    protected int priority;

    /// <summary>
    ///  Used in CheckEndAnimation()
    /// </summary>
    protected bool isActiveCheckerAnimationState;

    /// <summary>
    /// Indicates if Animation is running or not
    /// </summary>
    protected bool isPlaying;

    /// <summary>
    ///  The name of the layer where the animations are in the AnimatorController
    /// </summary>
    [SerializeField]
    protected string animatorLayerName = string.Empty;

    /// <summary>
    ///  The name of the State where the animation is in the AnimatorController
    /// </summary>
    [SerializeField]
    protected string animatorStateName = string.Empty;

    /// <summary>
    /// Name of the animation used in animationClips dictionary
    /// </summary>
    [SerializeField]
    protected string animationName = string.Empty;

    /// <summary>
    /// The name of the Parameter trigger used in AnimatorController
    /// </summary>
    [SerializeField]
    protected string animationParameter = string.Empty;

    /// <summary>
    /// Position where is ObjectDetector a defined object(via raycasts)
    /// </summary>
    protected RaycastHit targetHit;

    /// <summary>
    /// For debug
    /// </summary>
    public bool isShowLog;

    /// <summary>
    /// Level of tricks of current character
    /// </summary>
    protected int tricksLevel;

    /// <summary>
    /// Index animations when climb on edge fire hydrant 
    /// </summary>
    protected int indexCurrentSelectAnimation = -1;

    #region Constants for ClimbUp
    /// <summary>
    /// This variable is used for adjustment of end climb position(always longer )
    /// </summary>
    protected float verticalDeltaFromLedge = 1f;

    /// <summary>
    /// This variable is used for adjustment of end climb position(always farther )
    /// </summary>
    protected float horizontalDeltaFromLedge = 0.3f;

    /// <summary>
    /// This variable is used for calculate duration of movement to edge when climb on edge
    /// </summary>
    protected float speedToSetPosition = 0.1f;
    #endregion
    #endregion
    #endregion

    #region Abstract functions
    protected abstract void OnRunAnimation();

    protected abstract void OnEndAnimation();

    protected abstract void OnRunAnimationEvent();

    protected abstract void OnEndAnimationEvent();
    #endregion

    #region Properties - Start, OnEnable, OnDisable
    // Use this for initialization
    protected void Start()
    {
        // Get Player Level Of Tricks
        if (playerObjectObserver.character.gameObject.tag == "Player")
        {
            tricksLevel = GameInfoParser.instance.GetCharacteristicInfo((Characters)GameStats.GetCharacter(), CharacterData.Tricks);
        }
        else
        {
            ModeSettings modeSettings = GameInfoParser.instance.modeSettings(GameStats.GetFreeRunMode(), GameStats.GetLocation(), GameStats.GetStage(GameStats.GetLocation()), GameStats.GetLevel(GameStats.GetLocation()));
            Characters enemy = modeSettings.enemySettings.character;

            tricksLevel = GameInfoParser.instance.GetCharacteristicInfo(enemy, CharacterData.Tricks);

        }
        // Init animator
        InitAnimator();
    }


    private void InitAnimator()
    {
        animatorInfo = playerObjectObserver.characterAnimator.GetCurrentAnimatorStateInfo(0);
    }


    /// <summary>
    /// Handlers subscribed to static events must be removed on disable so disabled instances stop
    /// receiving them.
    /// </summary>
    void OnEnable()
    {
        AnimatorEvents.onRunAnimation += RunAnimationEvent;
        AnimatorEvents.onEndAnimation += EndAnimationEvent;
    }

    void OnDisable()
    {
        AnimatorEvents.onRunAnimation -= RunAnimationEvent;
        AnimatorEvents.onEndAnimation -= EndAnimationEvent;
    }
    #endregion

    #region Event Functions
    /// <summary>
    /// The events are static and reach every instance, so only the one that is playing on the
    /// animator that sent the event reacts.
    /// </summary>
    private void RunAnimationEvent(GameObject animatorObject)
    {
        if (!isPlaying || animatorObject != playerObjectObserver.characterAnimator.gameObject)
        {
            return;
        }

        OnRunAnimationEvent();
    }

    private void EndAnimationEvent(GameObject animatorObject)
    {

        if (!isPlaying || animatorObject != playerObjectObserver.characterAnimator.gameObject)
        {
            return;
        }

        // Switches to the next state but leaves isPlaying set. EndAnimation clears it once the
        // animator state is left.
        playerObjectObserver.character.ChangeState(animationParameters.items[indexCurrentSelectAnimation].AnimationTypeNext);
        OnEndAnimationEvent();
    }
    #endregion

    #region Core Additional functions
    /// <summary>
    /// Picks one matching item at random, or returns -1 when none match. Without a saved target
    /// hit, distance, thickness and height stay -1 and each item's checks decide what -1 means.
    /// </summary>
    protected virtual int GetIndexAnimationClip()
    {
        // get current distance
        float currentDistance = -1;
        // get current speed
        float currentSpeedCharacter = -1;
        // get current thickness
        float currrentThickness = -1;
        // get current heightType
        float currentHeight = -1;

        bool isDistanceToAction = true;
        bool isSpeedToAction = true;
        bool isObjectThickness = true;
        bool isHeightToAction = true;

        // 1) get current distance
        if ((playerObjectObserver.objectDetector != null) && (playerObjectObserver.objectDetector.isSaveTargetHit))
        {
            targetHit = playerObjectObserver.objectDetector.targetHit;

            // Get max distance
            currentDistance = playerObjectObserver.objectDetector.Distance;

            // Get thickness
            currrentThickness = playerObjectObserver.objectDetector.Thickness;

            // Get height Type
            if (animationParameters.heightType == HeightType.Top)
            {
                currentHeight = playerObjectObserver.objectDetector.TopHeight;
            }
            else
            {
                currentHeight = playerObjectObserver.objectDetector.BottomHeight;
            }
        }

        // 2) get current speed
        currentSpeedCharacter = GetCharacterSpeed();

        // 3) convert dictionary to index list
        List<int> indexAnimationsForPlay = new List<int>();
        for (int i = 0; i < animationParameters.items.Count; i++)
        {
            isDistanceToAction = animationParameters.items[i].IsDistanceToAction(currentDistance);
            isSpeedToAction = animationParameters.items[i].IsSpeedToAction(currentSpeedCharacter);
            isObjectThickness = animationParameters.items[i].IsObjectThickness(currrentThickness);
            isHeightToAction = animationParameters.items[i].IsHeightToAction(currentHeight);

            // This filter must stay identical to the one in HasRunAnimation, otherwise
            // RunAnimation can pass that check and still get -1 here.
            if ((isDistanceToAction) && (isSpeedToAction) && (isObjectThickness) && (isHeightToAction) && (animationParameters.items[i].IsUnlock) && (tricksLevel >= animationParameters.items[i].Level))
            {
                indexAnimationsForPlay.Add(i);
            }
        }
        // list is empty
        if (indexAnimationsForPlay.Count == 0)
        {
            return -1;
        }

        // 4) get index animation
        int index = UnityEngine.Random.Range(0, indexAnimationsForPlay.Count);
        return indexAnimationsForPlay[index];
    }

    /// <summary>
    /// Unlike the reads guarded above, this requires objectDetector to be assigned.
    /// </summary>
    protected float GetCharacterSpeed()
    {
        return playerObjectObserver.objectDetector.CharacterSpeed;
    }

    #endregion

    #region public Functions

    /// <summary>
    /// Determines whether this instance has run animation.
    /// </summary>
    /// <returns><c>true</c> if this instance has run animation; otherwise, <c>false</c>.</returns>
    public virtual bool HasRunAnimation()
    {
        // A playing or inactive animation never starts again, so RunAnimation cannot restart one
        // mid-play.
        if (isPlaying || !animationParameters.IsActive)
        {
            return false;
        }

        // get current distance
        float currentDistance = -1;
        // get current speed
        float currentSpeedCharacter = -1;
        // get current thickness
        float currrentThickness = -1;
        // get current heightType
        float currentHeight = -1;

        bool isDistanceToAction = true;
        bool isSpeedToAction = true;
        bool isObjectThickness = true;
        bool isHeightToAction = true;

        // 1) get current distance
        if ((playerObjectObserver.objectDetector != null) && (playerObjectObserver.objectDetector.isSaveTargetHit))
        {
            targetHit = playerObjectObserver.objectDetector.targetHit;

            // Get max distance
            currentDistance = playerObjectObserver.objectDetector.Distance;

            // Get thickness
            currrentThickness = playerObjectObserver.objectDetector.Thickness;

            // Get height Type
            if (animationParameters.heightType == HeightType.Top)
            {
                currentHeight = playerObjectObserver.objectDetector.TopHeight;
            }
            else
            {
                currentHeight = playerObjectObserver.objectDetector.BottomHeight;
            }
        }

        // 2) get current speed
        currentSpeedCharacter = GetCharacterSpeed();

        // 3) Search if there is a animation in dictionary
        for (int i = 0; i < animationParameters.items.Count; i++)
        {
            isDistanceToAction = animationParameters.items[i].IsDistanceToAction(currentDistance);
            isSpeedToAction = animationParameters.items[i].IsSpeedToAction(currentSpeedCharacter);
            isObjectThickness = animationParameters.items[i].IsObjectThickness(currrentThickness);
            isHeightToAction = animationParameters.items[i].IsHeightToAction(currentHeight);

            if ((isDistanceToAction) && (isSpeedToAction) && (isObjectThickness) && (isHeightToAction) && (animationParameters.items[i].IsUnlock) && (tricksLevel >= animationParameters.items[i].Level))
            {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// Execute animation logic
    /// </summary>
    public virtual void RunAnimation()
    {
        bool hasRunAnimation = HasRunAnimation();
        if (hasRunAnimation)
        {
            // Get index animation
            indexCurrentSelectAnimation = GetIndexAnimationClip();
            // Guards the index before it is used to read items below.
            if (indexCurrentSelectAnimation == -1)
            {
                Debug.Log("1");
                return;
            }
            // Set before the event is raised so listeners and CheckEndAnimation see the animation
            // as playing.
            isPlaying = true;
            if (BaseAnimation.onAnimationPlayingState != null)
            {
                BaseAnimation.onAnimationPlayingState(playerObjectObserver.character.gameObject.tag, isPlaying);
            }

            // Events and speed are set up only for overriding clips. Other items just change state
            // and fire the trigger.
            if ((animationParameters.items[indexCurrentSelectAnimation].IsOverrideAnimation))
            {
                // 1) Add all events to overriding animation
                targetClip = animationParameters.items[indexCurrentSelectAnimation].clip;

                AnimationEvent startEvent = new AnimationEvent();
                startEvent.functionName = "OnRunAnimation";

                AnimationEvent endEvent = new AnimationEvent();
                endEvent.functionName = "OnEndAnimation";

                // Drops the events added on an earlier run, so each run starts from an empty list
                // and repeated runs do not stack duplicate start and end events on the shared
                // clip.
                targetClip.events = null;

                // Calcualte run moment
                float indexRun = (targetClip.length * animationParameters.items[indexCurrentSelectAnimation].PercentToAnimationRun);
                startEvent.time = indexRun;
                targetClip.AddEvent(startEvent);

                // Calcualte end moment
                float indexEnd = (targetClip.length * animationParameters.items[indexCurrentSelectAnimation].PercentToAnimationEnd);
                endEvent.time = indexEnd;
                targetClip.AddEvent(endEvent);

                for (int i = 0, n = animationParameters.items[indexCurrentSelectAnimation].EventOnAnimations.Length; i < n; i++)
                {
                    // MomentOfEvent is a fraction of the clip length, like the run and end
                    // moments, e.g. 0.5 on a 2 s clip gives 1 s.
                    float moment = (targetClip.length * animationParameters.items[indexCurrentSelectAnimation].EventOnAnimations[i].MomentOfEvent);
                    string nameEvent = animationParameters.items[indexCurrentSelectAnimation].EventOnAnimations[i].NameEvent;
                    AnimationEvent evt = new AnimationEvent();
                    // set event time
                    evt.time = moment;
                    // set function name
                    evt.functionName = nameEvent;
                    // add event for running action in clip
                    targetClip.AddEvent(evt);
                }

                // Setup speed animation
                float speed = animationParameters.items[indexCurrentSelectAnimation].SpeedAnimation;
                // The controller must have a float parameter with this exact name.
                playerObjectObserver.characterAnimator.SetFloat("SpeedAnimation", speed);

                // 2) apply overriding animation
                playerObjectObserver.animationOverridesController.ApplyOverrides(animationName, targetClip);
            }

            playerObjectObserver.character.ChangeState(animationParameters.items[indexCurrentSelectAnimation].AnimationTypeStart);

            // Edit parameters
            horizontalDeltaFromLedge = animationParameters.items[indexCurrentSelectAnimation].HorizontalDeltaFromLedge;
            verticalDeltaFromLedge = animationParameters.items[indexCurrentSelectAnimation].VerticalDeltaFromLedge;
            speedToSetPosition = animationParameters.items[indexCurrentSelectAnimation].SpeedToSetPosition;

            // if there is SpeedToSetPosition for animation a part of behavior is changed
            if (animationParameters.items[indexCurrentSelectAnimation].IsActiveMovingMode)
            {
                StartCoroutine(UpdateCharacterPos());
            }
            else
            {
                OnRunAnimation();
                playerObjectObserver.character.anim.SetTrigger(animationParameter);
            }
        }
    }

    /// <summary>
    /// End animation logic
    /// </summary>
    protected virtual void EndAnimation()
    {
        // Makes ending idempotent, since both AbortAnimation and CheckEndAnimation can call it.
        if (!isPlaying)
        {
            return;
        }

        isPlaying = false;
        if (BaseAnimation.onAnimationPlayingState != null)
        {
            BaseAnimation.onAnimationPlayingState(playerObjectObserver.character.gameObject.tag, isPlaying);
        }
        // Clears a trigger that may not have been consumed, so it cannot restart the state later.
        playerObjectObserver.characterAnimator.ResetTrigger(animationParameter);
        playerObjectObserver.character.ChangeState(animationParameters.items[indexCurrentSelectAnimation].AnimationTypeNext);

        OnEndAnimation();
    }

    /// <summary>
    /// Abort current running animation
    /// </summary>
    public void AbortAnimation()
    {
        EndAnimation();
    }
    #endregion

    #region Support coroutines

    protected virtual IEnumerator UpdateCharacterPos()
    {
        // Method released like a subcoroutine in another
        if (!playerObjectObserver.character.IsCoroutinePlaying)
        {
            playerObjectObserver.character.IsCoroutinePlaying = true;

            OnRunAnimation();

            // Calculate target position
            Vector3 newPos = CalculatePosition();

            // Calculate duration of movement to target positionto target
            float t = Vector3.Distance(playerObjectObserver.character.transform.position, newPos) / speedToSetPosition;
            // Moves by Time.deltaTime * speedToSetPosition per frame until within 0.1 units, e.g.
            // 1.1 units at speed 2 takes about 0.5 s. speedToSetPosition must be above zero or the
            // loop never ends.
            while (isPlaying && Vector3.Distance(playerObjectObserver.character.transform.position, newPos) > 0.1f)
            {
                playerObjectObserver.character.transform.position = Vector3.MoveTowards(playerObjectObserver.character.transform.position, newPos, (Time.deltaTime * speedToSetPosition));
                yield return null;
            }
            if (isPlaying)
            {
                playerObjectObserver.character.anim.SetTrigger(animationParameter);
            }

            playerObjectObserver.character.IsCoroutinePlaying = false;
        }
    }
    #endregion


    /// <summary>
    /// -------------------If Is Active Mode-------------------------
    /// This function is used to calculate the target position when climb on edge(relative to the input object)
    /// </summary>
    /// <returns>The target position when climb on edge(relative to the input object)</returns>
    protected virtual Vector3 CalculatePosition()
    {
        // Pushes the target past the hit point along the character's forward, then replaces the
        // height. E.g. hit (0, 1.5, 5), forward (0, 0, 1), deltas 0.3 and 1 give (0, 2.5, 5.3).
        Vector3 targetPos = targetHit.point + playerObjectObserver.character.transform.forward * horizontalDeltaFromLedge;
        targetPos.y = targetHit.point.y + verticalDeltaFromLedge;

        return targetPos;
    }


    // Update is called once per frame
    protected void Update()
    {
        CheckEndAnimation();
        if (isPlaying)
        {
            MoveIK();
        }

        DoUpdate();
    }

    /// <summary>
    /// Do update logic
    /// </summary>
    protected virtual void DoUpdate()
    {

    }

    /// <summary>
    /// Event writer
    /// </summary>
    protected virtual void CheckEndAnimation()
    {
        // Call the end animation if it's the case
        AnimatorStateInfo animatorInfo = playerObjectObserver.characterAnimator.GetCurrentAnimatorStateInfo(0);
        // The state must be named as "Layer.State". Frames spent blending into or out of the state
        // count as not active.
        bool isActiveStateAnim = animatorInfo.IsName(animatorLayerName + "." + animatorStateName) && !playerObjectObserver.characterAnimator.IsInTransition(0);
        if (isShowLog)
        {
            Debug.Log(isActiveStateAnim);
        }
        // Reacts to changes only. The first active frame arms the flag, and the first inactive
        // frame after that ends the animation once. If the state is never entered, nothing is
        // ended here.
        if (isActiveStateAnim && !isActiveCheckerAnimationState)
        {
            isActiveCheckerAnimationState = true;
        }
        else if (!isActiveStateAnim && isActiveCheckerAnimationState)
        {
            isActiveCheckerAnimationState = false;
            EndAnimation();
        }
    }


    #region cool animations
    /// <summary>
    /// Function for move character in animation(hand contact with hydrant (IK Animation))
    /// </summary>
    protected void MoveIK()
    {
        // Called only while isPlaying, when the index points to a valid item.
        if (!animationParameters.items[indexCurrentSelectAnimation].UseIK)
        {
            return;
        }
        Vector3 characterDir = playerObjectObserver.character.transform.TransformDirection(Vector3.forward);
        // calculate position to edge for matchtarget correct(if isUseIK==True)
        Vector3 positionTarget = Vector3.zero;
        if (animationParameters.heightType == HeightType.Top)
        {
            positionTarget = playerObjectObserver.objectDetector.TopHeight * playerObjectObserver.objectDetector.Distance * characterDir;
        }
        else
        {
            positionTarget = playerObjectObserver.objectDetector.BottomHeight * playerObjectObserver.objectDetector.Distance * characterDir;
        }
        AvatarTarget targetIk = animationParameters.items[indexCurrentSelectAnimation].TypeIk;
        float targetStart = animationParameters.items[indexCurrentSelectAnimation].VaultMatchTargetStart;
        float targetStop = animationParameters.items[indexCurrentSelectAnimation].VaultMatchTargetStop;
        #region method status(IK)
        // matchTargetEnd == VaultMatchTargetStop == now
        playerObjectObserver.characterAnimator.MatchTarget(playerObjectObserver.objectDetector.targetHit.point, default(Quaternion), targetIk, new MatchTargetWeightMask(Vector3.one, 0f), targetStart, targetStop);
        #endregion
    }

    #endregion

}
