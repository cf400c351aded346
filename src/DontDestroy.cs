/*
 * Marks its GameObject to survive scene loads whenever the component is enabled.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour {
	private void OnEnable () {
		DontDestroyOnLoad(gameObject);
	}
}
