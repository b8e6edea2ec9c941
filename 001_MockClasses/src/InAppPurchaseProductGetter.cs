#if IAP
using System;
using System.Collections.Generic;

public abstract class InAppPurchaseProductGetter : IProductGetter
{
	List<InAppProduct> m_products = new List<InAppProduct>();

	protected InAppPurchaseProductGetter() {}

	/// <summary>
	/// Gets or sets the products.
	/// </summary>
	/// <value>The products.</value>
	public List<InAppProduct> Products
	{
		get { return new List<InAppProduct>(m_products); }
		private set
		{
			m_products.Clear();
			if (value != null) m_products.AddRange(value);
		}
	}
	
	/// <summary>
	/// Gets the ios product ids.
	/// </summary>
	/// <value>The products ids.</value>
	protected abstract string[] IosProductIds { get; }
	
	/// <summary>
	/// Gets the android skus.
	/// </summary>
	/// <value>The android skus.</value>
	protected abstract string[] AndroidSkus { get; }
	
	/// <summary>
	/// Requests the products.
	/// </summary>
	public void RequestProducts(Action<List<InAppProduct>> callback)
	{
		IAP.requestProductData(IosProductIds, AndroidSkus, products => { ReceiveProducts(products); callback(Products); });
	}
	
	private void ReceiveProducts(List<IAPProduct> products)
	{
		List<InAppProduct> receivedProducts = new List<InAppProduct>();
		foreach (IAPProduct product in products)
		{
			receivedProducts.Add(GetInAppProductFromIAPProduct(product));
		}
		Products = receivedProducts;
	}
	
	private InAppProduct GetInAppProductFromIAPProduct(IAPProduct p)
	{
		return new InAppProduct {
			Id = p.productId,
			Title = p.title,
			Price = p.price,
			Description = p.description
		};
	}
}
#endif
