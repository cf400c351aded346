using UnityEngine;

/// <summary>
/// Makes the object's meshes blink: every renderer under it is switched on and off by turns.
/// </summary>
public class MeshFlicker : MonoBehaviour
{
    public float period = 0.1f;
    private Renderer[] renderers;
    private float elapsed;

    void Start()
    {
        renderers = GetComponentsInChildren<Renderer>();
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        bool visible = (int)(elapsed / period) % 2 == 0;
        foreach (Renderer r in renderers)
            r.enabled = visible;
    }
}
