/*
 * Moves one reel tile sideways at the speed its parent Roulette currently holds in stepSmooth.
 * When the tile passes an inner bound on one side, it is wrapped to the other side. Each wrap
 * raises ElementMoved, and the wrap of the marked tile also raises Cicle. Movement is switched on
 * and off by Roulette.SpinChange for the matching id. When the sign of stepSmooth flips between
 * frames, the tile's direction is reversed.
 */
using UnityEngine;

public class SpinElement : MonoBehaviour
{
    public delegate void CicleEvent(int _id);
    public static event CicleEvent Cicle = (int a) => { };
    public int Score;
    public bool debug;
    private Transform _transform;
    public static event CicleEvent ElementMoved = (int a) => { };
    public bool moveleft;
    Vector3 step;
    private float oldstepSmooth;
    private float leftInScreen;
    private float leftOutScreen;
    private float rightInScreen;
    private float rightOutScreen;
    private Vector3 leftPos;
    private Vector3 rightPos;
    private float width;
    private bool Spin;
    public bool stopOnIt;
    public bool markCicle;
    private Roulette roulette;
    private int id;

    /// <summary>
    /// The bounds depend on the tile width. For a width of 100, leftInScreen is -433.33 and
    /// leftOutScreen is -566.66, and the right side mirrors them. The parent Roulette must exist,
    /// because id and speed come from it.
    /// </summary>
    void Init()
    {
        _transform = transform;
        width = GetComponent<RectTransform>().rect.width;
        leftInScreen = -333.33f - width;
        leftOutScreen = -466.66f - width;
        rightInScreen = -leftInScreen;
        rightOutScreen = -leftOutScreen;
        leftPos = _transform.localPosition;
        leftPos.x = leftOutScreen;
        rightPos = _transform.localPosition;
        rightPos.x = rightOutScreen;
        roulette = GetComponentInParent<Roulette>();
        id = roulette.id;
    }

    void Awake()
    {
        Init();
    }

    void Start()
    {
        InitStep();
    }

    void OnEnable()
    {
        Subscribe();
        StartInit();
    }

    void OnDisable()
    {
        UnSubscribe();
    }

    void Subscribe()
    {
       Roulette.SpinChange += SpinCheck;
    }

    void UnSubscribe()
    {
        Roulette.SpinChange -= SpinCheck;
    }

    void StartInit()
    {
        Spin = false;
    }

    void FixedUpdate()
    {
        if (!Spin)
            return;

        // The target lies one step ahead, but the move is capped at deltaTime*stepSmooth. So speed
        // follows the current stepSmooth even though the step vector is only rebuilt in InitStep.
        _transform.localPosition = Vector3.MoveTowards(_transform.localPosition, _transform.localPosition + step, Time.deltaTime * roulette.stepSmooth);

        if (moveleft)
        {
            if (_transform.localPosition.x < leftInScreen)
            {
                // The overshoot past leftOutScreen is carried to the right side, less one width.
                // For example, with width 100, x = -440 becomes 566.66 + 126.66 - 100 = 593.32.
                _transform.localPosition = rightPos + _transform.localPosition - leftPos + width * Vector3.left;
                IncrementCicle();
            }

            if ((oldstepSmooth > 0 && roulette.stepSmooth < 0) || (oldstepSmooth < 0 && roulette.stepSmooth > 0))
            {
                moveleft = false;
                InitStep();
            }
        }
        else
        {
            if (_transform.localPosition.x > rightInScreen)
            {
                _transform.localPosition = leftPos + _transform.localPosition - rightPos + width * Vector3.right;
                IncrementCicle();
            }

            if ((oldstepSmooth > 0 && roulette.stepSmooth < 0) || (oldstepSmooth < 0 && roulette.stepSmooth > 0))
            {
                moveleft = true;
                InitStep();
            }
        }
        // This is stored every spinning frame so that the next frame can detect a sign change of
        // stepSmooth.
        oldstepSmooth = roulette.stepSmooth;

    }

    /// <summary>
    /// The step length equals stepSmooth at the time of the call. It runs in Start after every
    /// Awake, and again on each SpinChange, so that the step uses the current speed.
    /// </summary>
    void InitStep()
    {
        if (moveleft)
        {
            step = Vector3.left * roulette.stepSmooth;
        }
        else
        {
            step = Vector3.right * roulette.stepSmooth;
        }
    }

    /// <summary>
    /// Events for other reels are ignored. The step is rebuilt before movement is enabled.
    /// </summary>
    void SpinCheck(int _id, bool _spin)
    {
        if(id!=_id)
        return;

        InitStep();
        Spin = _spin;
    }

    /// <summary>
    /// ElementMoved fires on every wrap, and Cicle fires only for the tile Roulette marked as the
    /// stop tile.
    /// </summary>
    void IncrementCicle()
    {
        ElementMoved(id);
        if(markCicle) Cicle(id);
    }
}
