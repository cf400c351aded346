/*
 * Copies planeHeight into the renderer material's planeHeight float once at Start, if a Renderer
 * is attached.
 */
using UnityEngine;

public class PlanarShadow : MonoBehaviour
{
	public float	planeHeight;
    public PlanarShadow()
    {
    }

    private void Start()
	{
		if(GetComponent<Renderer>())
		{
			GetComponent<Renderer>().material.SetFloat("planeHeight", planeHeight);
		}
	}
}
