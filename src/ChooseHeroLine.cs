/*
 * Handles one hero button in a row of sibling buttons. Start decides whether the hero is locked,
 * from the star and crutch totals or, for the Santa hero, from a purchase flag, and sets the
 * avatar and lock visuals. ButtonClick selects the hero into LevelSelect, deselects the previously
 * chosen sibling, plays the scale and avatar tweens and raises draw depths; Deactivate reverses
 * each of these steps.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseHeroLine : MonoBehaviour {
	public bool Santa;

	public bool chosen;
	public bool locked;

	[Header("Need to Unlock")]
	public int stars;
	public UILabel starsLabel;
	public int crutch;
	public UILabel crutchLabel;

	[Header("Textures")]
	public Texture on;
	public Texture off;
	TweenScale tween;
	UITexture currentTexture;

	[Header("Icon")]
	public UIWidget child;

	[Header("Avatar")]
	public Texture avatarOpen;
	public Texture avatarLock;
	public GameObject locker;
	public GameObject needToOpen;
	public TweenPosition avatarPos;
	TweenAlpha avatarAlpha;

	ChooseHeroLine[] heroesBut;

	// Use this for initialization
	void Start () {
		chosen = false;
		if (Santa) {
			// Until the flag is 1, IfFullPackBought polls it every second and unlocks the button
			// once it is set.
			if (PlayerPrefs.GetInt ("Santa") == 1) {
				locked = false;
			} else {
				InvokeRepeating ("IfFullPackBought", 0, 1);
				locked = true;
			}
		} else if (LevelSelect.stars >= stars && LevelSelect.crutch >= crutch) {
			locked = false;
		} else {
			locked = true;
		}

		// Lock visuals are shown only on buttons that have a stars label.
		if (locked && starsLabel != null) {
			avatarPos.gameObject.GetComponent<UITexture>().mainTexture = avatarLock;
			locker.SetActive (true);
			if (needToOpen != null) {
				needToOpen.SetActive (true);
			}
		}
		else {
			avatarPos.gameObject.GetComponent<UITexture>().mainTexture = avatarOpen;
			locker.SetActive (false);
			if (needToOpen != null) {
				needToOpen.SetActive (false);
			}
		}

		avatarPos.gameObject.SetActive(false);
		avatarAlpha = avatarPos.gameObject.GetComponent<TweenAlpha>();

		tween = gameObject.GetComponent<TweenScale>();
		tween.enabled = false;
		currentTexture = gameObject.GetComponent<UITexture>();
		// Sibling buttons in hierarchy order; ButtonClick indexes them by heroRunners - 1.
		heroesBut = transform.parent.GetComponentsInChildren<ChooseHeroLine>();

		if (starsLabel != null) {
			starsLabel.text = stars.ToString();
			crutchLabel.text = crutch.ToString();
		}
	}

	void Update () {

	}

	public void ButtonClick(){
		SoundPlayer.Instance.Play ("click", 1);

        if (chosen == false)
        {
						if (LevelSelect.heroRunners != 0) {
								// heroRunners is parsed from the object name, so a button named 3
								// must be the third sibling; 0 means no hero is chosen.
								heroesBut [LevelSelect.heroRunners - 1].Deactivate ();
						}
                         
						chosen = true;

                       LevelSelect.locked = locked;
						LevelSelect.heroRunners = int.Parse(gameObject.name);

						tween.enabled = true;
                        tween.duration = 0.3f;
                        tween.PlayForward();
						avatarAlpha.ResetToBeginning();

						avatarPos.gameObject.SetActive(true);
						avatarPos.enabled = true;
						avatarPos.ResetToBeginning();
						avatarPos.Play();

                        currentTexture.mainTexture = on;
						// Each +2 here is matched by a -2 in Deactivate, so depths stay balanced
						// across select and deselect.
						gameObject.GetComponent<UIWidget>().depth+=2;
						locker.GetComponent<UIWidget>().depth+=2;
						child.depth += 2;
        }
        else
        {
			Deactivate();
        }
	}

	public void Deactivate()
	{
		chosen = false;
		LevelSelect.locked = true;
		LevelSelect.heroRunners = 0;
		
		tween.enabled = true;
		tween.duration = 0.1f;
		tween.PlayReverse();
		
		avatarAlpha.enabled = true;
		avatarAlpha.ResetToBeginning();
		avatarAlpha.Play();
		
		currentTexture.mainTexture = off;
		gameObject.GetComponent<UIWidget> ().depth -= 2;
		locker.GetComponent<UIWidget> ().depth -= 2;
		child.depth -= 2;
	}

	void IfFullPackBought(){
		if (PlayerPrefs.GetInt ("Santa") == 1) {
			locked = false;
			avatarPos.gameObject.GetComponent<UITexture>().mainTexture = avatarOpen;
			locker.SetActive (false);
			if (needToOpen != null) {
				needToOpen.SetActive (false);
			}
			CancelInvoke ("IfFullPackBought");
		}
	}
}
