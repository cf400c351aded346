/*
 * Keeps this object alive across scene loads and starts the AMEvents GDPR flow once the plugin is
 * initialized, either at once or through its callback, then shows the policy content one second
 * later.
 */
using System.Collections;
using UnityEngine;

public class GDPR : MonoBehaviour
{
    void Start()
    {
        DontDestroyOnLoad(gameObject);

        if (AMEvents.AMEvents.isInit)
        {
            StartGdpr();
        }
        else
        {
            AMEvents.AMEvents.isInitPlugin(StartGdpr);
        }
    }

    void StartGdpr()
    {
        Debug.Log("start gdpr");

        AMEvents.Policy.StartGDPR();

        StartCoroutine(DelayedShowPolicy());
    }

    IEnumerator DelayedShowPolicy()
    {
        yield return new WaitForSeconds(1f);

        AMEvents.Policy.ShowPolicyContent();
    }
}
