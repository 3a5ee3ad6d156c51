// Stand-in for the mobile plug-in's Android billing inventory: the local store has loaded no product details.
using System.Collections.Generic;

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
	public AndroidInventory inventory = new AndroidInventory();
}

public class AndroidInventory
{
	public List<GoogleProductTemplate> products = new List<GoogleProductTemplate>();

	public GoogleProductTemplate GetProductDetails(string SKU) { return products.Find(p => p.SKU == SKU); }
}

public class GoogleProductTemplate
{
	public string SKU;
	public string price;
	public string priceCurrencyCode;
}
