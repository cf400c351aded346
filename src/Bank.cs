using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the runners of the scene: the player first, then the bots, and tells who leads the race.
/// </summary>
public class Bank : MonoBehaviour
{
    public static Bank instance;

    public List<Transform> Players = new List<Transform>();
    public Animator PlayerAnimator;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this) instance = null;
    }

    void OnEnable()
    {
        FREERUN_GAME.InstantiatePlayer += AddPlayer;
        BotGameControl.InstantiateBot += AddBot;
    }

    void OnDisable()
    {
        FREERUN_GAME.InstantiatePlayer -= AddPlayer;
        BotGameControl.InstantiateBot -= AddBot;
    }

    void AddPlayer(Transform player)
    {
        Players.Insert(0, player);
        PlayerAnimator = player.GetComponent<Animator>();
    }

    void AddBot(Transform bot)
    {
        Players.Add(bot);
    }

    /// <summary>
    /// The runner farthest along z other than the one asking; the one asking if it leads.
    /// </summary>
    public Transform GetLeader(Transform asking)
    {
        Transform leader = asking;
        foreach (Transform runner in Players)
            if (runner != asking && runner.position.z > leader.position.z) leader = runner;
        return leader;
    }
}
