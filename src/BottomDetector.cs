/*
 * Raises a flag when any collider enters its trigger and clears it when any leaves.
 */
using UnityEngine;

public class BottomDetector : MonoBehaviour
{
    [SerializeField]
    protected bool isCheck;
    public bool IsCheck
    {
        get { return isCheck; }
    }

    void OnTriggerEnter(Collider other)
    {
        isCheck = true;
    }

    void OnTriggerExit(Collider other)
    {
        isCheck = false;
    }
}
