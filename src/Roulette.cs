/*
 * Runs one horizontal reel of SpinElement children that spins until it is told to stop. A weighted
 * random draw picks the element to land on. Spin toggles the state, picks and marks that element,
 * and broadcasts SpinChange so the elements start moving. The elements report wraps through static
 * events, and after enough full circles of the marked element Update gradually lowers stepSmooth,
 * which the elements read as their speed. When stepSmooth reaches 1 or less, StopSpin fires with
 * the landed element's Score. Several reels share these static events, so handlers filter on id.
 */
using UnityEngine;

public class Roulette : MonoBehaviour
{
    public enum rouletteType
    {
        Scores,
        Multiply
    }

    public rouletteType type;
    public delegate void SpinEvent(int _id, bool _spin);
    public static event SpinEvent SpinChange = (int a, bool b) => { };
    public int fullCircles = 5;
    /// <summary>
    /// Number of elements that have wrapped since stopping began. It feeds the slowdown curve in
    /// Update and the drum sound in MakeItSlow.
    /// </summary>
    private int elementsPassed=1;
    public delegate void StopSpinEvent(int _score);
    public static event StopSpinEvent StopSpin = (int a) => { };
    private SpinElement[] spinElements;
    private bool spin;
    [Header("ID")]
    public int id;
    [Header("Speed")]
    public float stepSmooth;
    private float stepSmoothOriginal;
    [Header("Move left?")]
    public bool moveLeft;

    public int Circles;
    public int StopIndex;
    private Transform stopTransform;
    public Transform cursor;
    private bool stopping;

    [Header("Sounds")]
    public bool counterSound;
    public bool plateSound;
    public bool drumSound;
    bool counterSoundOrig;
    bool plateSoundOrig;
    bool drumSoundOrig;

    void Awake()
    {
        Init();
        Debug.Log("Awake");
    }

    /// <summary>
    /// Caches the children and the inspector values of speed and sound flags, so StartInit can
    /// restore them on each enable.
    /// </summary>
    void Init()
    {
        spinElements = GetComponentsInChildren<SpinElement>();
        Refresh();
        stepSmoothOriginal = stepSmooth;

        drumSoundOrig = drumSound;
        plateSoundOrig = plateSound;
        counterSoundOrig = counterSound;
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
        SpinElement.Cicle += CountCircle;
        SpinElement.ElementMoved += MakeItSlow;
        RoulettePanel.StartSpin += Spin;
    }

    void UnSubscribe()
    {
        SpinElement.Cicle -= CountCircle;
        SpinElement.ElementMoved -= MakeItSlow;
        RoulettePanel.StartSpin -= Spin;
    }

    void StartInit()
    {
        Circles = 0;
        stopping = false;
        spin = false;
        stepSmooth = stepSmoothOriginal;
        // elementsPassed counts elements passed since stopping began and drives the slowdown curve, so it
        // must restart at zero for each spin.
        elementsPassed = 0;
        drumSound = drumSoundOrig;
        plateSound = plateSoundOrig;
        counterSound = counterSoundOrig;
    }

    /// <summary>
    /// While stopping, the first phase eases speed toward a linear ramp of original*(1 -
    /// passed/steps). For example, with 10 elements steps is 15, and at 5 passed the target is two
    /// thirds of the original. From steps-2 passed onward, the speed is instead taken from the
    /// absolute value of a lerp between the stop element's x and the cursor's x.
    /// </summary>
    void Update()
    {
        if (stopping)
        {
            if(stepSmooth>1)
            {
                float slowdownSteps = (spinElements.Length*1f+5);

                if(elementsPassed<slowdownSteps-2)
                {
                    stepSmooth = Mathf.Lerp(stepSmooth, stepSmoothOriginal - (elementsPassed * stepSmoothOriginal) / slowdownSteps, Time.deltaTime);
                }
                else if(elementsPassed>=slowdownSteps-2)
                {
                    stepSmooth = Mathf.Lerp(stopTransform.localPosition.x, cursor.localPosition.x, Time.deltaTime);
                    stepSmooth = Mathf.Abs(stepSmooth);
                }
                
                // The plate sound plays once per spin, because its flag is cleared, and it also
                // silences any further drum roll.
                if(stepSmooth<8.5f)
                {
                    if(plateSound) { SoundPlayer.Instance.Play("plate", 1f); plateSound = false; drumSound = false; }
                }
            }
            else if(stepSmooth<=1)
            {
                stepSmooth = 0f;
                spin = false;
                stopping = false;
                // Stopping also clears spin and stopping first, so StopSpin is reported once per
                // spin.
                StopSpin(spinElements[StopIndex].Score);
            }
        }
    }

    void FixedUpdate()
    {
        
    }

    /// <summary>
    /// Pushes the reel direction to every element and marks only the element at StopIndex. That
    /// element's wraps count as circles, and its transform is the one the final slowdown measures.
    /// </summary>
    void Refresh()
    {
        for (int i = 0; i < spinElements.Length; i++)
        {
            spinElements[i].moveleft = moveLeft;

            if (i == StopIndex)
            {
                spinElements[i].markCicle = true;
                spinElements[i].stopOnIt = true;
                stopTransform = spinElements[i].transform;
            }
            else
            {
                spinElements[i].markCicle = false;
                spinElements[i].stopOnIt = false;
            }
        }
    }

    /// <summary>
    /// The stop element is chosen before Refresh so that the marking matches the new StopIndex. A
    /// second call turns spin off and picks a new index again.
    /// </summary>
    public void Spin()
    {
        if(!spin) { spin = true; }
        else { spin = false; } 
        SetStopingElement();
        Refresh();
        SpinChange(id, spin);
    }

    void CountCircle(int _id)
    {
        if (id != _id)
            return;

        Circles++;
        if (Circles > fullCircles) { stopping = true; }
    }

    /// <summary>
    /// random is 0–99. For Scores the odds are 1500 at 6%, 1200 at 10%, 900 at 15%, 750 at 30%, 600
    /// at 21% and 500 at 18%. For Multiply they are 5 at 11%, 4 at 20%, 3 at 25%, 2 at 29% and 1 at
    /// 15%.
    /// </summary>
    void SetStopingElement()
    {
        int random = Random.Range(0, 100);

        if(type == rouletteType.Scores)
        {
            if(random<=5) { StopIndex = GetStopIndex(1500);         } 
            else if (random >= 82) { StopIndex = GetStopIndex(500); }
            else if (random > 5 && random <= 15) { StopIndex = GetStopIndex(1200);      }
            else if (random > 15 && random <= 30) { StopIndex = GetStopIndex(900);      }
            else if (random > 30 && random <= 60) { StopIndex = GetStopIndex(750);      }
            else if (random > 60 && random < 82) { StopIndex = GetStopIndex(600);       }
        }
        else
        {
            if (random <= 10) { StopIndex = GetStopIndex(5); }
            else if (random >= 85) { StopIndex = GetStopIndex(1); }
            else if (random > 10 && random <= 30) { StopIndex = GetStopIndex(4); }
            else if (random > 30 && random <= 55) { StopIndex = GetStopIndex(3); }
            else if (random > 55 && random < 85) { StopIndex = GetStopIndex(2); }
        }
    }

    /// <summary>
    /// Returns the last element whose Score matches, or 0 when none does.
    /// </summary>
    int GetStopIndex(int _scores)
        {
            int index = 0;

            for (int i = 0; i < spinElements.Length; i++)
            {
                if (spinElements[i].Score == _scores)
                {
                    index = i;
                }
            }

            return index;
        }

    /// <summary>
    /// The counter sound plays before the id filter, so any reel's element wrap triggers it.
    /// </summary>
    void MakeItSlow(int _id)
    {
        if(counterSound) SoundPlayer.Instance.Play("counter", 1f);
        if (id != _id)
        return;

        if (stopping)
        {
            elementsPassed++;
        }

        // Once more elements have passed than the reel holds, each further wrap plays the drum
        // roll until the plate sound clears the flag.
        if(elementsPassed>spinElements.Length-1)
        {
            if(drumSound) SoundPlayer.Instance.Play("drum_roll", 1f);
        }
    }
}
