/// <summary>
/// Plays this StateController's animation on the losing side: a lose event plays it for a
/// Player-tagged character, and a win event plays it for an Enemy-tagged one. A lose event zeroes
/// velocity for every character, while a win event zeroes it only for enemies.
/// </summary>
public class LoseState : StateController
{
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
        if (playerObjectObserver.character.gameObject.tag == "Enemy")
        {
            RunAnimation();
            playerObjectObserver.character.rb.velocity = UnityEngine.Vector3.zero;
        }
    }

    private void Lose()
    {
        if (playerObjectObserver.character.gameObject.tag == "Player")
        {
            RunAnimation();
        }

        playerObjectObserver.character.rb.velocity = UnityEngine.Vector3.zero;
    }
}
