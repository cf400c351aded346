/*
 * Button handlers that each load a scene by build index: Back loads 1, Policy 2 and Ad 3.
 */
using UnityEngine;

public class Perexod : MonoBehaviour
{
	public void Back()
	{
		Application.LoadLevel(1);
	}

	public void Policy()
	{
		Application.LoadLevel(2);
	}

	public void Ad()
	{
		Application.LoadLevel(3);
	}
}
