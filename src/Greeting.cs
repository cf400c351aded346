/*
 * Plays a random greeting animation on Awake by setting the animator float "Greeting" to a value
 * from 1 to 5. It sets the float to -1 when BotGameControl.CounterFinished fires, and unsubscribes
 * on destroy.
 */
using UnityEngine;
using System;

public class Greeting : MonoBehaviour {
    private Animator Animator;
    private String   key            = "Greeting";
    private Int32    animationCount = 5;

    private void Awake() {
        Init();
        StartGreeting();
        Subscribe();
    }

    private void OnDestroy() {
        UnSubscribe();
    }

    private void Subscribe() {
        BotGameControl.CounterFinished += StopGreeting;
    }

    private void UnSubscribe() {
        BotGameControl.CounterFinished -= StopGreeting;
    }

    private void Init() {
        Animator = GetComponent<Animator>();
    }

    private void StartGreeting() {
        // The upper bound of Next is exclusive, so the result is 1 to animationCount (1–5).
        Animator.SetFloat(key, new System.Random().Next(1, animationCount + 1));
    }

    private void StopGreeting() {
        Animator.SetFloat(key, -1);
    }
}
