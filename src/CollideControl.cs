/*
 * Turns a hero death back into play and keeps the player's run-state flags. Collisions.DeathHero
 * sets the shared static death flag and stores the enemy position in Collisions.enemyZ_respawn,
 * then calls Respawn through the static instance after a delay. A tap or space press can also call
 * Respawn sooner. Respawn restores physics and the animator, puts the hero back behind deathpoint,
 * moves the enemy and the ragdoll wall, and then raises HeroRespawn. FixedUpdate caches the
 * animator state on each physics step for FlagsCheck and ColOn to read.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class CollideControl : MonoBehaviour {
    private AnimatorStateInfo stateInfo;
    private Animator animator;
    public static CollideControl instance;
    /// <summary>
    /// Collisions.DeathHero sets this to true, and Start and Respawn set it back to false; it gates
    /// both the input respawn and the delayed respawn.
    /// </summary>
    public static bool death;
    /// <summary>
    /// Z reference for the respawn position; Start sets it to 16.
    /// </summary>
    public static float deathpoint;
	public GameObject rigtransform;
    private bool jumpflag;
    private bool slideflag;
    private bool runflag;
    private GameObject Enemy;
    private Transform EnemyTrans;
    private Transform wall;
    private Transform _transform;
    private Rigidbody body;
    /// <summary>
    /// Subtracted from deathpoint to get the respawn z, so with the Start value of 16 the hero
    /// lands at z = 16 - 9 = 7.
    /// </summary>
    private float backPoint = 9;
    private GameObject energyPanel;

    public delegate void RespawnEvent();

    /// <summary>
    /// Starts with an empty delegate, so raising it with no subscribers does not throw.
    /// </summary>
    public static event RespawnEvent HeroRespawn = delegate { };

    void Awake()
    {
        instance = this;
    }

    void Start() {
        _transform = gameObject.transform;
        body = GetComponent<Rigidbody>();
        energyPanel = GameObject.FindGameObjectWithTag("EnergySlider");
        if (EnemyControl.animator != null) {
            Enemy = EnemyControl.animator.gameObject;
            EnemyTrans = Enemy.transform;
        }

        if (GAME_CONTROLLER.GameMode == "Ragdoll") {
            wall = GameObject.FindGameObjectWithTag("wall").transform;
        }
        // Copied from NewBehaviourScript.animator, so that must already be assigned when this
        // Start runs, or FixedUpdate fails on its first step.
        animator = NewBehaviourScript.animator;
        death = false;
        deathpoint = 16;
    }

    void FixedUpdate() {
        stateInfo = animator.GetCurrentAnimatorStateInfo(0);
        FlagsCheck();
    }

    void Update() {
        ResetAfterDeath();
    }

    void FlagsCheck() {
        if (stateInfo.IsName("Jump")) {
            jumpflag = true;
        }
    }

    void ResetAfterDeath() {
        if (Input.GetMouseButtonUp(0) || Input.GetKeyDown("space")) {
            // Needs the hero to be dead, fewer than three hearts used, and a menu state other than
            // the loss state.
            if (death && GAME_CONTROLLER.heartCount < 3 && NGameMenu.Instance.State != NGameMenu.NGameMenuState.Loss ) {
                if (GAME_CONTROLLER.GameMode != "Ragdoll") {
                    Respawn();
                } else {
                    // In Ragdoll mode a tap only respawns once GenerateRagdoll.readyRespawn is
                    // set, and clearing the flag makes each ready signal serve one respawn.
                    if (GenerateRagdoll.readyRespawn) {
                        Respawn();
                        GenerateRagdoll.readyRespawn = false;
                    }
                }
            }
        }
    }

    public void Respawn() {
        NewBehaviourScript.ForwardPerc = 0;
        GAME_CONTROLLER.instance.ShowButtons();
        NewBehaviourScript.instance.ResetMob();
        // Undoes DeathHero, which made the body kinematic and disabled the animator.
        body.isKinematic = false;
        body.useGravity = false;
        animator.enabled = true;
        animator.Play("start");
        death = false;

        if ((GAME_CONTROLLER.GameMode == "Story" || GAME_CONTROLLER.GameMode == "Runners") && (GAME_CONTROLLER.GameType == 0 || GAME_CONTROLLER.GameType == 3)) {
            // Keeps x, takes the height from NewBehaviourScript.level, and sets z to deathpoint -
            // backPoint; other mode and type pairs keep their current position.
            _transform.position = new Vector3(_transform.position.x, NewBehaviourScript.level, deathpoint - backPoint);
        } else if (GAME_CONTROLLER.GameMode == "Ragdoll") {
            _transform.position = new Vector3(_transform.position.x, NewBehaviourScript.level, deathpoint - backPoint);
        }

        animator.SetBool("Jump", false);
        animator.SetBool("Slide", false);
        animator.SetBool("strLeft", false);
        animator.SetBool("strRight", false);
        animator.SetBool("roof", false);
		NewBehaviourScript.flag = true;             // move anim
        runflag = true;                             // run anim
        jumpzone.mayJumpUp = false;
        // ForwardPerc was zeroed at the start of the reset, and here it is restored from the
        // buffered value.
        NewBehaviourScript.ForwardPerc = NewBehaviourScript._buf_ForwardPerc;

        if (Enemy != null) {
            if (GAME_CONTROLLER.GameMode == "Story" || GAME_CONTROLLER.GameMode == "Runners") {
                //Смотря какой режим
                if (GAME_CONTROLLER.GameType == 0) {
                    // Uses the hero's new z. With the hero at 7, an enemy at z 30 (past 25) moves
                    // the stored respawn point back 8, and an enemy below z -2 is put just behind
                    // the hero at 6.
                    if (EnemyTrans.position.z > _transform.position.z + 18) {
                        Collisions.enemyZ_respawn.z -= 8;
                    }
                    else if (EnemyTrans.position.z < _transform.position.z - 9) {
                        Collisions.enemyZ_respawn.z = _transform.position.z - 1;
                    }
                    if (EnemyControl.dist > GAME_CONTROLLER.Distance) {
                        EnemyControl.animator.SetBool("End", false);
                    }
                    // Sends the enemy to the stored death position, which may have been adjusted
                    // above.
                    EnemyTrans.position = Collisions.enemyZ_respawn;

                    EnemyControl.animator.Play("start");
                }

                // Works the same way as type 0, except that a far-ahead enemy is moved back only 1
                // unit.
                if (GAME_CONTROLLER.GameType == 3) {
                    if (EnemyTrans.position.z > _transform.position.z + 18)
                    {
                        Collisions.enemyZ_respawn.z -= 1;
                    }
                    else if (EnemyTrans.position.z < _transform.position.z - 9)
                    {
                        Collisions.enemyZ_respawn.z = _transform.position.z - 1;
                    }
                    if (EnemyControl.dist > GAME_CONTROLLER.Distance)
                    {
                        EnemyControl.animator.SetBool("End", false);
                    }
                    EnemyTrans.position = Collisions.enemyZ_respawn;

                    EnemyControl.animator.Play("start");
                }
            } 
        }

        if (GAME_CONTROLLER.GameMode == "Ragdoll") {
            // Puts the ragdoll wall back at the start position stored in its MoveWallCollider.
            wall.position = wall.GetComponent<MoveWallCollider>().startPos;
        }

        // Raised last, so subscribers see the hero, enemy and wall already reset.
        HeroRespawn();
    }

    void ColOn() {
        // Sets the flags from the cached animator state. Jump and JumpRoof both count as jumping.
        if (stateInfo.IsName("Jump")) {
            jumpflag = true;
            slideflag = false;
            runflag = false;
        }

        if (stateInfo.IsName("Slide")) {
            jumpflag = false;
            slideflag = true;
            runflag = false;
        }

        if (stateInfo.IsName("JumpRoof")) {
            jumpflag = true;
            slideflag = false;
            runflag = false;
        }

		// Jump_up clears all three flags.
		if (stateInfo.IsName("Jump_up")) {
			jumpflag = false;
			slideflag = false;
			runflag = false;
		}

    }

    /// <summary>
    /// Goes back to the running state and clears the Jump and Slide animator bools.
    /// </summary>
    void ColOff() {
        jumpflag = false;
        slideflag = false;
        runflag = true;
        animator.SetBool("Slide", false);
        animator.SetBool("Jump", false);
    }

    public bool V3Equal(Vector3 a, Vector3 b) {
        // True when the squared distance is under 0.001, that is, when the points are less than
        // about 0.0316 apart.
        return Vector3.SqrMagnitude(a - b) < 0.001;
    }

    void ColliderUp() {
    }

    void ColliderDown() {
    }
}
