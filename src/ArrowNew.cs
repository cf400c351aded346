/*
 * Shows or hides a hint arrow from the saved "Line" setting, at start and each time the settings
 * panel raises HintChanged. It subscribes while enabled.
 */
using System;
using UnityEngine;

public class ArrowNew : MonoBehaviour
{
	public GameObject arrow;
	public GameObject arrow2;

	private void Subscribe()
	{
		SettingsPanel.HintChanged += this.Change;
	}

	private void UnSubscribe()
	{
		SettingsPanel.HintChanged -= this.Change;
	}

	private void OnEnable()
	{
		this.Subscribe();
	}

	private void OnDisable()
	{
		this.UnSubscribe();
	}

	private void Change()
	{
		if (PlayerPrefsHelper.GetInt("Line", 0) == 0)
		{
			this.arrow.SetActive(false);
		}
		else
		{
			this.arrow.SetActive(true);
		}
	}

	/// <summary>
	/// Does the same thing as the parameterless overload and ignores its argument.
	/// </summary>
	private void Change(bool isArrow)
	{
		if (PlayerPrefsHelper.GetInt("Line", 0) == 0)
		{
			this.arrow.SetActive(false);
		}
		else
		{
			this.arrow.SetActive(true);
		}
	}

	private void Start()
	{
		this.arrow.SetActive(false);
		if (this.arrow2)
		{
			this.arrow2.SetActive(false);
			// When "Select" is above zero, arrow2 replaces arrow for every later toggle, and the
			// first arrow stays hidden.
			if (PlayerPrefsHelper.GetFloat("Select", 0f) > 0f)
			{
				this.arrow = this.arrow2;
			}
		}
		this.Change();
	}
}
