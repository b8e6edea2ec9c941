#if IAP
using System;

public class InAppProductPurchaser : IProductPurchaser
{
	public void Purchase(InAppProduct product, Action<bool> callback)
	{
		IAP.purchaseConsumableProduct(product.Id, (succeeded, error) => callback(succeeded));
	}
}
#endif
