/*
 * Detects the hero hitting an object tagged Block or metal and turns the hit into a death. Unless
 * the menu is in the win state, it plays a pain sound, which is the female set when
 * NewBehaviourScript.instance.Female was true at Start, plus an impact sound. DeathHero then
 * counts a heart, freezes the hero, and saves the enemy position for CollideControl.Respawn. It
 * schedules an automatic respawn after three seconds while hearts remain, and finally raises
 * HeroFall with the heart count and ScoreChange.
 */
using UnityEngine;

public class Collisions : MonoBehaviour {
	public static Collisions instance;

	public delegate void ScoreDownEvent ();
	public static event ScoreDownEvent ScoreChange = delegate {};

	public delegate void HeroFallEvent (int lives);
	public static event HeroFallEvent HeroFall = delegate {};

    private Animator animator;
    private AnimatorStateInfo stateInfo;
    public GameObject rigtransform;
    public Collider bone;
    private GameObject Enemy;
    /// <summary>
    /// Enemy position captured at death; CollideControl.Respawn adjusts it and moves the enemy
    /// there.
    /// </summary>
    public static Vector3 enemyZ_respawn = new Vector3();
    private bool female;

    void Awake()
    {
        instance = this;
    }

    void Start() {
        if (EnemyControl.animator) {
            Enemy = EnemyControl.animator.gameObject;
        }
        animator = NewBehaviourScript.animator;
        female = NewBehaviourScript.instance.Female;
    }

	void OnCollisionEnter(Collision other) {
        
        if (other.gameObject.tag == "Block" || other.gameObject.tag == "metal") {
            // Once the hero is dead, further contacts do not count another death.
            if (!CollideControl.death) {
                if (NGameMenu.Instance.State != NGameMenu.NGameMenuState.Win) {
                    if (!female) {
                        // The integer Random.Range excludes its upper bound, so this picks pain1
                        // through pain10.
                        SoundPlayer.Instance.Play("pain" + Random.Range(1, 11), 1f);
                    }
                    else {
                        SoundPlayer.Instance.Play("female_pain" + Random.Range(1, 11), 1f);
                    }
                    if (other.gameObject.tag == "Block") {
                        SoundPlayer.Instance.Play("punch wall", 1.5f);
                    }
                    if (other.gameObject.tag == "metal") {
                        SoundPlayer.Instance.Play("new_metal_hit", 0.7f);
                    }
                }
                // Runs in the win state too; only the sounds are skipped.
                DeathHero();
            }
        }
	}

    void CheckFall()
    {
        if ((GAME_CONTROLLER.GameMode == "Story") && (GAME_CONTROLLER.Level == 0))
        {
            return;
        }
    }

    public void DeathHero() {
        CheckFall();

        // GameType 1 deaths do not use up a heart.
        if (GAME_CONTROLLER.GameType != 1) {
            GAME_CONTROLLER.heartCount += 1;
        }

        CollideControl.death = true;

        animator.SetBool("Jump", false);
        animator.SetBool("Slide", false);
        animator.SetBool("JumpUp", false);
        animator.SetBool("JumpDown", false);

        animator.enabled = false;
        // A kinematic body stops responding to physics, which holds the hero where it died.
        animator.gameObject.GetComponent<Rigidbody>().isKinematic = true;

        if (Enemy != null) {
            if (GAME_CONTROLLER.GameMode == "Story" || GAME_CONTROLLER.GameMode == "Runners") {
                if (GAME_CONTROLLER.GameType == 0) {
                    enemyZ_respawn = Enemy.transform.position;
                } else if (GAME_CONTROLLER.GameType == 3) {
                    enemyZ_respawn = Enemy.transform.position;
                }
            }
        }

        if (GAME_CONTROLLER.heartCount < 3) {
            // The third counted death brings heartCount to 3, so no respawn is scheduled.
            Invoke("RespawnHeroAuto", 3.0f);
        }
        HeroFall(GAME_CONTROLLER.heartCount);
		ScoreChange ();
	}

    void RespawnHeroAuto() {
        // No automatic respawn once a TimerController exists and its timer has run out.
        if (TimerController.instance && TimerController.instance.timer <= 0) {
            return;
        }
        // Checked again because a tap may already have respawned the hero during the three-second
        // wait.
        if (CollideControl.death && GAME_CONTROLLER.heartCount < 3) {
            CollideControl.instance.Respawn();
        }
    }
}
