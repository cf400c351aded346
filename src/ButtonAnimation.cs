/*
 * Replays a scale tween from its start each time AnimateButton is called, keeping it off until
 * then.
 */
using UnityEngine;

public class ButtonAnimation : MonoBehaviour
{
	private TweenScale TS;

	private void Awake()
	{
		this.TS = base.GetComponent<TweenScale>();
		this.TS.enabled = false;
	}

	public void AnimateButton()
	{
		this.TS.ResetToBeginning();
		this.TS.enabled = true;
	}
}
