/*
 * Forwards a Sound3DID to the assigned Sound3DManager and does nothing when that reference is null
 * or destroyed.
 */
using UnityEngine;

public class PlayerSound : MonoBehaviour
{
    public Sound3DManager sound3DManager;

    private void ApplySnapShot(Sound3DID soundID)
    {
        if ((bool)sound3DManager)
        {
            sound3DManager.Play(soundID);
        }
    }
}
