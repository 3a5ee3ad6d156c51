// Stand-in for the mobile plug-in's billing (Ultimate Mobile UM_InAppPurchaseManager and its results): a local store
// that takes no payment, so nothing is purchased and every purchase flow finishes without success.
using System;

public class UM_InAppPurchaseManager : SA_Singleton<UM_InAppPurchaseManager>
{
	public static event Action<UM_BillingConnectionResult> OnBillingConnectFinishedAction;
	public static event Action<UM_PurchaseResult> OnPurchaseFlowFinishedAction;

	public void Init()
	{
		if (OnBillingConnectFinishedAction != null) OnBillingConnectFinishedAction(new UM_BillingConnectionResult() { isSuccess = true });
	}

	public bool IsProductPurchased(string id) { return false; }

	public void Purchase(string id)
	{
		UnityEngine.Debug.Log("Store: the purchase of " + id + " was not completed (no payment taken)");
		if (OnPurchaseFlowFinishedAction != null) OnPurchaseFlowFinishedAction(new UM_PurchaseResult() { isSuccess = false, product = new UM_InAppProduct() { id = id } });
	}
}

public class UM_BillingConnectionResult
{
	public bool isSuccess;
}

public class UM_PurchaseResult
{
	public bool isSuccess;
	public UM_InAppProduct product;
}

public class UM_InAppProduct
{
	public string id;
}
