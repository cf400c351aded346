/*
 * Keeps the player's respawn point and facing, and moves the player there when FREERUN_GAME raises
 * ResurrectCheck. By default the respawn point is the Transform of the last CheckingPoint trigger
 * entered, with the facing taken from the entry event, the exit event or the point itself
 * depending on the flags. With isTimeCheckRespawn set, it instead samples the player's own
 * position every timeCheckRespawn seconds. Subscription starts in Awake and ends only in
 * OnDestroy.
 */
using UnityEngine;

public class CheckPoinController : MonoBehaviour
{
    public bool isPlayerRotation;

    public bool isRememberExitTurn;

    public bool isTimeCheckRespawn;

	public float timeCheckRespawn;

    public Transform currentCheckPoint;

    Transform playerTransform = null;
	Vector3 currentCheckPointPosition;
	Vector3 currentCheckPointRotation;
	

	void OnEnable()
    {
	}

	void OnDisable()
	{
	}

    void OnDestroy()
	{
		UnSubscribe();
	}

    void Subscribe()
    {
        CheckingPoint.NewCheckPoint += WriteNewCheckPoint;
		if (isRememberExitTurn)
		{
			CheckingPoint.NewCheckRotateOnExit += CheckRotateOnExit;
		}
		FREERUN_GAME.ResurrectCheck += Restart;
        FREERUN_GAME.InstantiatePlayer += FindPlayerOnStart;
	}

    void UnSubscribe()
	{
		CheckingPoint.NewCheckPoint -= WriteNewCheckPoint;
		if (isRememberExitTurn)
		{
			CheckingPoint.NewCheckRotateOnExit -= CheckRotateOnExit;
		}
		FREERUN_GAME.ResurrectCheck -= Restart;
        FREERUN_GAME.InstantiatePlayer -= FindPlayerOnStart;
	}

	void Awake()
	{
		Subscribe();
		var player = GameObject.FindGameObjectWithTag("Player");
		if (player)
		{
			FindPlayerOnStart(player.transform);
		}
				
		// Sampling is scheduled even when isTimeCheckRespawn is false; CheckingPlayerPosition then
		// returns at once.
		InvokeRepeating("CheckingPlayerPosition", 1, timeCheckRespawn);
	}

	void CheckRotateOnExit(Vector3 newRotate)
	{
		currentCheckPointRotation = newRotate;
	}

	void FindPlayerOnStart(Transform _transform)
	{
		playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
		// Puts the respawn marker on the player, so a respawn before any checkpoint returns to the
		// start pose.
		currentCheckPoint.position = playerTransform.position;
		currentCheckPoint.rotation = playerTransform.rotation;
	}

    void CheckingPlayerPosition()
	{
		if (isTimeCheckRespawn == false)
		{
			return;
		}

		WriteNewCheckPoint(playerTransform, playerTransform.forward);
	}

	void WriteNewCheckPoint(Transform newCheckPoint,Vector3 newRotate)
	{
		if (isTimeCheckRespawn == true)
		{
			currentCheckPointPosition = newCheckPoint.position;
			currentCheckPointRotation = newCheckPoint.forward;
		}
		else
		{

			// Trigger mode keeps a reference to the checkpoint Transform itself in place of the
			// serialized marker.
			currentCheckPoint = newCheckPoint;
			currentCheckPointRotation = isRememberExitTurn ? newRotate : playerTransform.forward;
		}

	}

	public void Restart()
	{
		MoveCharacter();
	}

    void MoveCharacter()
	{
		if (isTimeCheckRespawn == false)
		{
			playerTransform.position = currentCheckPoint.position;
            playerTransform.forward = isPlayerRotation ? currentCheckPointRotation : currentCheckPoint.forward;
		}
		else
		{
			// Sampled positions are lifted by one unit, for example (2,0,5) respawns at (2,1,5).
			playerTransform.position = currentCheckPointPosition + Vector3.up;
			playerTransform.forward = currentCheckPointRotation;
		}
	}
}
