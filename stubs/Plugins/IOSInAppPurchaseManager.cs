// Stand-in for the mobile plug-in's iOS billing products: the local store has loaded no product details.
using System.Collections.Generic;

public class IOSInAppPurchaseManager : SA_Singleton<IOSInAppPurchaseManager>
{
	public List<ProductTemplate> products = new List<ProductTemplate>();

	public ProductTemplate GetProductById(string id) { return products.Find(p => p.id == id); }
}

public class ProductTemplate
{
	public string id;
	public string price;
	public string currencyCode;
}
