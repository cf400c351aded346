/*
 * Base component for one store product: while enabled it listens to StoreManager's completion and
 * failure events, ignores any id other than purchaseID, and calls the virtual Success or Fail.
 * Subclasses grant the goods in Success and then call base, which raises
 * ReviewInformationInAppEvent; a failure raises the same event, so listeners refresh either way.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class InAppHandler : MonoBehaviour
{
	public string purchaseID;

	public delegate void ReviewInformationInAppDelegate ();
	public static event ReviewInformationInAppDelegate ReviewInformationInAppEvent;

	protected void OnEnable ()
	{
		Subscribe();
	}

	protected void OnDisable ()
	{
		Unsubscribe();
	}

	protected virtual void Subscribe ()
	{
		StoreManager.CompletePurchaseEvent += m_Success;
		StoreManager.FailPurchaseEvent += m_Fail;
	}

	protected virtual void Unsubscribe ()
	{
		StoreManager.CompletePurchaseEvent -= m_Success;
		StoreManager.FailPurchaseEvent -= m_Fail;
	}

	private void m_Success (string id)
	{
		if (id == purchaseID)
		{
			Success();
		}
	}
	
	private void m_Fail (string id, string error)
	{
		if (id == purchaseID)
		{
			Fail();
		}
	}

	protected virtual void Success ()
	{
		if (ReviewInformationInAppEvent != null) {
			ReviewInformationInAppEvent();
		}
	}

	protected virtual void Fail ()
	{
		if (ReviewInformationInAppEvent != null) {
			ReviewInformationInAppEvent();
		}
	}
}
