using UnityEngine;

public class InitExpPreferences : MonoBehaviour {

	/// <summary>
	/// Static, so one value shared by all instances, survives scene loads.
	/// </summary>
	public static int tempTricksLevel = 1;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
