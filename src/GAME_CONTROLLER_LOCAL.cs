/*
 * Holds scene-wide boss, enemy, icon and pool references behind a static instance set in Awake,
 * and sets the pool's startup mode to Awake.
 */
using UnityEngine;

public class GAME_CONTROLLER_LOCAL : MonoBehaviour
{
	public static GAME_CONTROLLER_LOCAL instance;
	[Header("Enemy Bosses Prefabs")]
	public GameObject Boss;
	[Header("Enemy Prefabs")]
	public GameObject[] Enemy;
	[Header("Heroes Icon")]
	public Sprite EnemyTex;
	[Header("POOL")]
	public ObjectPool pool_active;

	private void Awake()
	{
		instance = this;
		pool_active.startupPoolMode = ObjectPool.StartupPoolMode.Awake;
	}

}
