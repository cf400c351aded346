/*
 * When a Player-tagged collider enters this trigger, it passes its four inspector values to
 * TutorialSettings.ChangeStage, and it does so on every entry.
 */
using UnityEngine;

public class TutorialNextStage : MonoBehaviour {

    public int stage;
    public bool active;
    public float currentTimescale = 1f;
    public float time = 1f;

    void OnTriggerEnter(Collider coll)
    {
        if (coll.CompareTag("Player"))
        {
            TutorialSettings.instance.ChangeStage(stage, active, currentTimescale, time);
        }
    }
}
