/*
 * Starts and stops a set of particle systems and animators together and shows an optional mark
 * object. Play and SecondPlay differ only in the scale they set, 1 or 0.4. Stop halts the
 * particles and hides the mark. Null entries in either list are skipped.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleEffect : MonoBehaviour
{
    public List<ParticleSystem> particleState;
    public List<Animator> animatorState;

    public Transform mark;

    public void Play()
    {
        transform.localScale = Vector3.one;
        for(int i=0;i< particleState.Count; i++)
        {
            if(particleState[i] != null)particleState[i].Play();
        }
        for (int i = 0; i < animatorState.Count; i++)
        {
            if (animatorState[i] != null) animatorState[i].SetBool("Play", true);
        }
        if (mark != null)
        {
            mark.gameObject.SetActive(true);
        }
    }

    public void SecondPlay()
    {
        transform.localScale = Vector3.one * 0.4f;
        for (int i = 0; i < particleState.Count; i++)
        {
            if (particleState[i] != null) particleState[i].Play();
        }
        for (int i = 0; i < animatorState.Count; i++)
        {
            if (animatorState[i] != null) animatorState[i].SetBool("Play", true);
        }
        if (mark != null)
        {
            mark.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Reports the first particle system's state when there is one, else the first animator's Play
    /// flag. With both lists empty or their first entries missing, it returns false.
    /// </summary>
    public bool isPlaying()
    {
        bool truePlay = true;
        if (particleState.Count > 0 &&  particleState[0])
        {
            return particleState[0].isPlaying;
        }
        else if (animatorState.Count > 0 && animatorState[0] != null)
        {
           
           return animatorState[0].GetBool("Play")== truePlay;
           
        }

        return false;
    }

    public void Stop()
    {
        for (int i = 0; i < particleState.Count; i++)
        {
            if (particleState[i] != null )particleState[i].Stop();
        }
        if (mark != null)
        {
            mark.gameObject.SetActive(false);
        }
    }

    public void UpdateMarkScale()
    {
        if (mark != null)
        {
            // Scale is the camera distance over 10, clamped to 1..5: 30 units gives 3, 5 gives 1
            // and 80 gives 5.
            mark.localScale = Mathf.Clamp(Vector3.Distance(transform.position, Camera.main.gameObject.transform.position) / 10, 1, 5) * Vector3.one;
        }
    }
}
