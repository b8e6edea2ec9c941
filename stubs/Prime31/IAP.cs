// Stand-in for Prime31's in-app purchase plug-in (IAP Combo): the store's product list and purchases.
// There is no store here. A product request lists the products asked for (the Android SKUs on Android, else the
// iOS ids), with no title, price or description. Billing answers unpaid: every purchase fails; nothing is charged.
using System;
using System.Collections.Generic;
using UnityEngine;

public class IAPProduct
{
	public string productId;
	public string title;
	public string price;
	public string description;
}

public static class IAP
{
	public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
	{
		var ids = Application.platform == RuntimePlatform.Android ? androidSkus : iosProductIdentifiers;
		var products = new List<IAPProduct>();
		foreach (var id in ids)
			products.Add(new IAPProduct { productId = id });
		completionHandler(products);
	}

	public static void purchaseConsumableProduct(string productId, Action<bool, string> completionHandler)
	{
		completionHandler(false, "unpaid: no billing service");
	}
}
