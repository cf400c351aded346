/*
 * Skin choice button holding its own Image icon and a locker overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinButtonMenu : MonoBehaviour {

	[HideInInspector]
	public Image icon;

	public GameObject locker;

	void Awake(){

		icon = GetComponent<Image>();

	}

}
