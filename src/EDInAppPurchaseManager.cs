/*
 * Gates paid content on in-app purchases through UM_InAppPurchaseManager. Start records whether
 * the app runs on Android or iOS, grants every product on other platforms, subscribes to the
 * billing-connect and purchase-flow callbacks, and then initialises the store. Purchase raises
 * onPurchase before asking the store, and the outcomes come back through onPurchaseResult.
 * Successful purchases are also recorded in PlayerPrefs, and HasAccessTo accepts either the
 * store's answer or that record.
 */
using UnityEngine;
using System;

[System.Serializable()]
public class EDRequireIAP {
	public string productId;
	public bool active = false;
}

[System.Serializable()]
public class EDIAPConfig {
	public string productId;
	public Sprite insertGraphic;
}

public class EDIAPPriceInfo {
	public string currency;
	public string price;
}

public delegate void EDIAPEventHandler(object sender, EDIAPEvent e);

public class EDIAPEvent : EventArgs {
	public EDIAP_CALLBACK_CODE code;
	public EDInAppPurchaseManager manager;
	public string productId;
}

public class EDInAppPurchaseManager : MonoBehaviour {
    public int bannerId = 0;
	/// <summary>
	/// Raised by Purchase just before the store request, without a product id.
	/// </summary>
	public event EDIAPEventHandler onPurchase;
	public event EDIAPEventHandler onPurchaseResult;

	private bool isAndroid = false;
	private bool isIOS = false;
	private bool grantAll = false;

	private void Start ()
	{
		isAndroid = Application.platform == RuntimePlatform.Android;
		isIOS = Application.platform == RuntimePlatform.IPhonePlayer;

		if (!isAndroid && !isIOS) {
			// On any platform other than Android or iOS, every product counts as owned through
			// grantAll.
			GrantAll();
		}

		UM_InAppPurchaseManager.OnBillingConnectFinishedAction += OnBillingConnectFinishedAction;
		UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += OnPurchaseFlowFinishedAction;
		UM_InAppPurchaseManager.instance.Init();
        

	}

	private void Update () {
		
	}

	public bool IsAndroid () {
		return isAndroid;
	}

	public void OnPurchaseResult(EDIAPEvent e) {
		if (onPurchaseResult != null) {
			onPurchaseResult(this, e);
		}
	}

	public void OnPurchase(EDIAPEvent e) {
		if (onPurchase != null) {
			onPurchase(this, e);
		}
	}

	private void OnBillingConnectFinishedAction(UM_BillingConnectionResult result)
	{
		// Unsubscribes itself, so only the first connection result is handled.
		UM_InAppPurchaseManager.OnBillingConnectFinishedAction -= OnBillingConnectFinishedAction;
		if(result.isSuccess) {
			Debug.Log ("EDInAppPurchaseManager: Connected");
		} else {
			Debug.Log ("EDInAppPurchaseManager: Failed To Connect");
		}
	}

	private void OnPurchaseFlowFinishedAction(UM_PurchaseResult result)
	{
		if(result.isSuccess) {
			Debug.Log("EDInAppPurchaseManager: Purchase success " + result.product.id);
			// A success leaves code at the enum's default value and is raised before the purchase
			// is cached.
			OnPurchaseResult(new EDIAPEvent() {
				manager = this,
				productId = result.product.id
			});
			CachePurchase(result.product.id);
		} else {
			Debug.Log("EDInAppPurchaseManager: Purchase failed " + result.product.id);
			OnPurchaseResult(new EDIAPEvent() {
				manager = this,
				code = EDIAP_CALLBACK_CODE.Error,
				productId = result.product.id
			});
		}
	}

	public void CachePurchase(string id) {
		PlayerPrefs.SetInt("purchase_cached."+id, 1);
	}

	public bool CachePurchaseExists(string id) {
		// A key with either of the two prefixes counts as a cached purchase.
		return PlayerPrefs.HasKey("purchase_cached."+id) || PlayerPrefs.HasKey("purchase_chached."+id);
	}

	public void GrantAll () {
		grantAll = true;
	}

	public bool HasAccessTo(EDRequireIAP iap) {
		return HasAccessTo(iap.productId);
	}

	public bool HasAccessTo(string productId) {
		// grantAll skips the store check entirely.
		if (grantAll) {
			return true;
		}

		bool resp = UM_InAppPurchaseManager.instance.IsProductPurchased(productId);
		bool cache = CachePurchaseExists(productId);
		
		// The result is in effect store OR cache: a product the store confirms is written to the
		// cache, and a cached product counts as owned even when the store says no.
		if (resp && !cache) {
			CachePurchase(productId);
		}
		if (!resp && cache) {
			return true;
		}

		return resp;
	}

	public void Purchase(string productId) {
		EDIAPEvent e;

		// An owned product gets ErrorAlreadyPurchased and no store request; this event carries no
		// product id.
		if (HasAccessTo(productId))
		{
			e = new EDIAPEvent ();
			e.code = EDIAP_CALLBACK_CODE.ErrorAlreadyPurchased;
			e.manager = this;
			OnPurchaseResult (e);
			return;
		}
		
		e = new EDIAPEvent();
		e.manager = this;
		OnPurchase(e);
		Debug.Log("EDInAppPurchaseManager: Requesting Purchase " + productId);
		UM_InAppPurchaseManager.instance.Purchase(productId);
		
		// On any platform other than Android or iOS, an Error result for the product is raised
		// right after the request.
		if (!isAndroid && !isIOS) {
			e = new EDIAPEvent();
			e.manager = this;
			e.code = EDIAP_CALLBACK_CODE.Error;
			e.productId = productId;
			OnPurchaseResult(e);
		}
	}

	public EDIAPPriceInfo GetPrice(string productId) {
		if (isAndroid) {
			AndroidInventory inv = AndroidInAppPurchaseManager.instance.inventory;
			GoogleProductTemplate template = inv.GetProductDetails(productId);
			if (template != null) {
				return new EDIAPPriceInfo() {
					price = template.price,
					currency = template.priceCurrencyCode
				};
			}
		}
		else if (isIOS) {
			ProductTemplate template = IOSInAppPurchaseManager.instance.GetProductById(productId);
			if (template != null) {
				return new EDIAPPriceInfo() {
					price = template.price,
					currency = template.currencyCode
				};
			}
		}

		// Unknown products, and every product on other platforms, get price "0.00" and a null
		// currency.
		return new EDIAPPriceInfo() {
			price = "0.00"
		};
	}
}
