/// <summary>
/// Plays an intro animation on the start-game event and zeroes the character's velocity. When
/// StateController sees the animator leave that state, this raises the static onEndAnimation and
/// zeroes velocity again. For the Player-tagged character only, it also calls
/// ModelManager.CallEndStartGameEvent.
/// </summary>
public class StartState : StateController
{
    public delegate void EndAnimationEventHandler();

    public static event EndAnimationEventHandler onEndAnimation;

    private void OnEnable()
    {
        ModelManager.StartGameEvent += StartGame;
    }

    private void OnDisable()
    {
        ModelManager.StartGameEvent -= StartGame;
    }

    private void StartGame()
    {
        RunAnimation();
        playerObjectObserver.character.rb.velocity = UnityEngine.Vector3.zero;
    }

    protected override void OnEndAnimation()
    {
        if (onEndAnimation != null)
        {
            onEndAnimation();
        }

        if (playerObjectObserver.character.gameObject.tag == "Player")
        {
            ModelManager.CallEndStartGameEvent();
        }

        playerObjectObserver.character.rb.velocity = UnityEngine.Vector3.zero;
    }
}
