/*
 * Places an on-screen joystick where a qualifying first touch begins and shows or hides its images
 * through alpha tweens. Start enables the tweens; a touch that begins or moves stops them and
 * makes every image opaque white; a release while the first image is fully opaque restarts them
 * from the beginning.
 */
using UnityEngine;

public class FixJoystickPosition : MonoBehaviour
{
		public Transform transformJoy1;
		public Transform transformJoy2;

		public TweenAlphaCanvas[] tweenAlpha;
		public UnityEngine.UI.Image[] imagesJoy;

		void Awake ()
		{
			transformJoy1 = transform;
			transformJoy2 = GetComponentInChildren<Transform> ();
		}

		void Start ()
		{
			for (int i = 0; i < tweenAlpha.Length; i++) {
				tweenAlpha [i].enabled = true;
			} 
		}

		void Update ()
		{
			if (Input.touchCount > 0) {
				var touch = Input.touches [0];
				switch (touch.phase) {
				case TouchPhase.Began:
					// The touch must fall in the left third of the screen, below two thirds of its
					// height and more than 150 pixels from the left and bottom edges; on 1920x1080
					// that is x in (150, 640) and y in (150, 720).
					if (Input.touches [0].position.x < Screen.width / 3) {
						if (Input.touches [0].position.x > 150) {
							if (Input.touches [0].position.y < (Screen.height / 3) * 2) {
								if (Input.touches [0].position.y > 150) {
									// The joystick moves only while hidden; if it is already
									// visible, it stays in place.
									if (imagesJoy [0].color.a.Equals (0)) {
										transformJoy1.position = Input.touches [0].position;
										transformJoy2.position = Input.touches [0].position;
									}
									
									// The images are indexed by the tween count, so imagesJoy must
									// be at least as long as tweenAlpha.
									for (int i = 0; i < tweenAlpha.Length; i++) {
										tweenAlpha [i].enabled = false;
										imagesJoy [i].color = Color.white;
									} 
								}
							}
						}
					}
					break;
				case TouchPhase.Moved:
					if (imagesJoy [0].color.a != 255) {
						for (int i = 0; i < tweenAlpha.Length; i++) {
							tweenAlpha [i].enabled = false;
							imagesJoy [i].color = Color.white;
						} 
					}
					break;
				case TouchPhase.Ended:
					if (imagesJoy [0].color.a.Equals (1)) {
						for (int i = 0; i < tweenAlpha.Length; i++) {
							// A tween with a delay of 2 is switched to a 0.5 s delay and 0.2 s
							// duration, so this change happens only once.
							if (tweenAlpha [i].delay == 2) {
								tweenAlpha [i].delay = 0.5f;
								tweenAlpha [i].duration = 0.2f;
							}
							tweenAlpha [i].ResetToBeginning ();
							tweenAlpha [i].enabled = true;
						} 
					}
					break;
				}
			}
		}
}
