/*
 * UI handlers that call AMEvents.Policy to show the policy content or the register policy content.
 */
using UnityEngine;

public class Policy : MonoBehaviour
{
	public void ShowPolicyContent()
	{
		AMEvents.Policy.ShowPolicyContent();
	}

	public void ShowPolicyRegister()
	{
		AMEvents.Policy.ShowRegisterPolicyContent();
	}
}
