/*
 * Drives an agent that walks to a navigation target and reports timed jump and crouch flags and a
 * speed value through its getters. Start launches three coroutines. Each one restarts itself: two
 * flip jump and crouch on fixed timers, and the third moves the speed between two bounds taken
 * from ModelManager. ModelManager events gate the speed cycle. It stays at zero until EndStartGame
 * fires, and it drops back to zero on a win, a loss or a new game start. Removing a checkpoint
 * picks the next destination.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
public class AIController : MonoBehaviour
{
    [SerializeField]
    private NavMeshAgent navMeshAgent;

    [SerializeField]
    private float speed = 1f;

    [SerializeField]
    private float speedTime;

    /// <summary>
    /// Lower and upper speeds read from ModelManager in Start; each ChangeSpeed cycle tweens toward
    /// x first, then toward y.
    /// </summary>
    private Vector2 speedBound;

    private bool jump;
    private bool crouch;

    [Space]
    [Header("Jump Settings:")]
    [SerializeField]
    private float frequencyForJump = 5f;
    [SerializeField]
    private float timeForJump = 0.5f;

    [Space]
    [Header("Crouch Settings:")]
    [SerializeField]
    private float frequencyForCrouch = 15f;
    [SerializeField]
    private float timeForCrouch = 0.5f;

    [SerializeField]
    private Vector3 target = new Vector3(0f, 0f, 0f);

    /// <summary>
    /// Starts false, so speed stays 0 from the first ChangeSpeed pass until EndStartGame sets it.
    /// </summary>
    private bool readyToChangeSpeed;

    public bool GetJump()
    {
        return jump;
    }

    public bool GetCrouch()
    {
        return crouch;
    }

    public float  GetSpeed()
    {
        return speed;
    }

    private void OnEnable()
    {
        ModelManager.RemoveCheckPointTranformEvent += RemoveCheckPointTranform;
        ModelManager.WinEvent += Win;
        ModelManager.LoseEvent += Lose;
        ModelManager.StartGameEvent += StartGame;
        ModelManager.EndStartGameEvent += EndStartGame;
    }

    private void Start()
    {
        // Each coroutine runs up to its first yield inside StartCoroutine, so the first
        // ChangeSpeed pass happens before speedBound is read; with readyToChangeSpeed still false
        // that pass only zeroes speed.
        StartCoroutine(Jump());
        StartCoroutine(Crouch());
        StartCoroutine(ChangeSpeed());

        speedBound = ModelManager.instance.DifficultiesSpeed();
    }

    private void OnDisable()
    {
        ModelManager.RemoveCheckPointTranformEvent -= RemoveCheckPointTranform;
        ModelManager.WinEvent -= Win;
        ModelManager.LoseEvent -= Lose;
        ModelManager.StartGameEvent -= StartGame;
        ModelManager.EndStartGameEvent -= EndStartGame;
    }

    private void Win(int star)
    {
        readyToChangeSpeed = false;
    }

    private void Lose()
    {
        readyToChangeSpeed = false;
    }

    private void StartGame()
    {
        readyToChangeSpeed = false;
    }

    private void EndStartGame()
    {
        readyToChangeSpeed = true;
    }

    private void RemoveCheckPointTranform(Transform trans)
    {
        // The removed transform is not used; ModelManager chooses the next destination from this
        // agent's current position.
        SetTarget(ModelManager.instance.DifficultiesPoint(transform.position));
    }

    public void SetTarget(Vector3 vec)
    {
        // Without an agent, target is left unchanged as well as the destination.
        if(navMeshAgent != null)
        {
            target = vec;
            navMeshAgent.SetDestination(target);
        }
    }

    /// <summary>
    /// With the defaults jump is false for 5 s and then true for 0.5 s, so the cycle repeats every
    /// 5.5 s; each pass starts a fresh coroutine instead of looping.
    /// </summary>
    private IEnumerator Jump()
    {
        jump = false;

        yield return new WaitForSeconds(frequencyForJump);

        jump = true;

        yield return new WaitForSeconds(timeForJump);

        jump = false;

        StartCoroutine(Jump());
    }

    /// <summary>
    /// Same pattern as Jump: with the defaults crouch is true for 0.5 s out of every 15.5 s.
    /// </summary>
    private IEnumerator Crouch()
    {
        crouch = false;

        yield return new WaitForSeconds(frequencyForCrouch);

        crouch = true;

        yield return new WaitForSeconds(timeForCrouch);

        crouch = false;

        StartCoroutine(Crouch());
    }

    /// <summary>
    /// One cycle lasts twice speedTime: tween toward speedBound.x, wait, tween toward speedBound.y,
    /// wait, restart. With speedTime 2 the tween target changes every 2 s.
    /// </summary>
    private IEnumerator ChangeSpeed()
    {
        if (readyToChangeSpeed)
        {
            LeanTween.value(gameObject, ChangeValue, speed, speedBound.x, speedTime);
        }
        else
        {
            speed = 0f;
        }

        // The agent receives speed as it is at this instant, before the tween just started has
        // moved it; later tween updates reach only the speed field until the next assignment.
        navMeshAgent.speed = speed;

        yield return new WaitForSeconds(speedTime);

        if (readyToChangeSpeed)
        {
            LeanTween.value(gameObject, ChangeValue, speed, speedBound.y, speedTime);
        }
        else
        {
            speed = 0f;
        }

        navMeshAgent.speed = speed;

        yield return new WaitForSeconds(speedTime);

        StartCoroutine(ChangeSpeed());
    }

    /// <summary>
    /// LeanTween callback that writes each interpolated value into speed, which GetSpeed reports.
    /// </summary>
    private void ChangeValue(float value)
    {
        speed = value;
    }
}
