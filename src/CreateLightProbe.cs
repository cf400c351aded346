/*
 * Inspector context-menu helpers that give this object and its children a single-probe
 * LightProbeGroup at each one's local origin, or remove those groups with DestroyImmediate.
 */
using UnityEngine;

public class CreateLightProbe : MonoBehaviour
{
    Transform[] Probes;
    [ContextMenu("Create")]
    public void Create()
    {
        // This includes this object's own transform and, by default, only active children.
        Probes = GetComponentsInChildren<Transform>();

        for (int i = 0; i < Probes.Length; i++)
        {
            Probes[i].gameObject.AddComponent<LightProbeGroup>().probePositions = new Vector3[] { Vector3.zero };
        }

        Debug.Log("Create");
    }

    [ContextMenu("Delete")]
    public void Delete()
    {
        Probes = GetComponentsInChildren<Transform>();        

        for (int i = 0; i < Probes.Length; i++)
        {
            DestroyImmediate(Probes[i].GetComponent<LightProbeGroup>());
        }

        Debug.Log("Delete");
    }
}
