/*
 * Plays the win animation on the winning side: a win event plays it for the Player-tagged
 * character, and a lose event plays it for an Enemy-tagged one. A win event zeroes velocity for
 * every character, while a lose event zeroes it only for enemies. When the animation ends, this
 * raises its own static onEndAnimation, which is separate from StartState's event of the same
 * name.
 */
using UnityEngine;

public class WinState : StateController
{
    public delegate void EndAnimationEventHandler();

    public static event EndAnimationEventHandler onEndAnimation;

    private void OnEnable()
    {
        ModelManager.WinEvent += Win;
        ModelManager.LoseEvent += Lose;
    }

    private void OnDisable()
    {
        ModelManager.WinEvent -= Win;
        ModelManager.LoseEvent -= Lose;
    }

    private void Win(int star)
    {
        if (playerObjectObserver.character.gameObject.tag == "Player")
        {
            RunAnimation();
            playerObjectObserver.character.rb.velocity = UnityEngine.Vector3.zero;
        }

        playerObjectObserver.character.rb.velocity = UnityEngine.Vector3.zero;
    }

    private void Lose()
    {
        if (playerObjectObserver.character.gameObject.tag == "Enemy")
        {
            RunAnimation();
            playerObjectObserver.character.rb.velocity = UnityEngine.Vector3.zero;
        }
    }

    private void Start()
    {
        
    }

    protected override void OnEndAnimation()
    {
        if (onEndAnimation != null)
        {
            onEndAnimation();
        }
    }
}
