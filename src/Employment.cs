/*
 * Marks its object busy while enabled and free while disabled, which is how BarPool tells reusable
 * elements apart.
 */
using UnityEngine;

public class Employment : MonoBehaviour
{
    public bool free;

    public virtual void Employ()
    {
        free = false;
    }

    public virtual void NotEmploy()
    {
        free = true;
    }

    protected void OnEnable()
    {
        Employ();
    }

    protected void OnDisable()
    {
        NotEmploy();
    }
}
