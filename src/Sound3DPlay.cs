/*
 * One AudioSource with a Sound3DID and a clip set. Play picks a random clip and starts it only
 * when the source is idle, and it keeps the current clip when the set is empty.
 */
using UnityEngine;

public class Sound3DPlay : MonoBehaviour
{
    public AudioClip[] clips;

    public AudioSource source;

    public Sound3DID soundID;

    public void Play()
    {
        if (!source.isPlaying)
        {
            if (clips.Length > 0)
            {
                source.clip = clips[Random.Range(0, clips.Length)];
            }
            source.Play();
        }
    }

    private void Update()
    {
    }

    public void Stop()
    {
        source.Stop();
    }
}
