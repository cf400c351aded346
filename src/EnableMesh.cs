/*
 * Hides this object at load by disabling its MeshRenderer, if it has one.
 */
using UnityEngine;

public class EnableMesh : MonoBehaviour
{
    void Awake()
    {
        if(GetComponent<MeshRenderer>())
        {
            GetComponent<MeshRenderer>().enabled = false;
        }
    }
}
