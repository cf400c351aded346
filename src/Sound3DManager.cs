/*
 * Plays Sound3DPlay entries by Sound3DID, either stopping all of them first or layering over
 * whatever is playing.
 */
using UnityEngine;

public class Sound3DManager : MonoBehaviour
{
    public Sound3DPlay[] sound3DPlay;

    public void Play(Sound3DID soundID)
    {
        // Stopping every entry first means only the matched sounds play afterwards. Each entry
        // that shares the ID is played.
        for (int i = 0; i < sound3DPlay.Length; i++)
        {
            sound3DPlay[i].Stop();
        }
        for (int j = 0; j < sound3DPlay.Length; j++)
        {
            if (sound3DPlay[j].soundID == soundID)
            {
                sound3DPlay[j].Play();
            }
        }
    }

    public void PlayWithoutStop(Sound3DID soundID)
    {
        for (int i = 0; i < sound3DPlay.Length; i++)
        {
            if (sound3DPlay[i].soundID == soundID)
            {
                sound3DPlay[i].Play();
            }
        }
    }

    public void PlayJump()
    {
        Play(Sound3DID.sound1);
    }
}
