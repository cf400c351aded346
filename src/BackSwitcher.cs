/*
 * On each enable, shows the Halloween background only when the saved location is HALLOWEEN,
 * otherwise the normal one.
 */
using UnityEngine;

public class BackSwitcher : MonoBehaviour
{
		public GameObject normalBack;
		public GameObject halloweenBack;

		void OnEnable ()
		{
			if (PlayerPrefsHelper.GetInt ("ChosenLocation", 0) != (int)RoadType.HALLOWEEN) {
				normalBack.SetActive (true);
				halloweenBack.SetActive (false);
			} else {
				normalBack.SetActive (false);
				halloweenBack.SetActive (true);
			}
		}
}
