#if IAP
using System.Collections.Generic;
using UnityEngine;

public class InAppPurchaseControl : MonoBehaviour
{
	IProductGetter m_coresProductGetter = new CoresPackageProductGetter();
	IProductPurchaser m_productPurchaser = new InAppProductPurchaser();

	/// <summary>
	/// Gets or sets the cores package product getter.
	/// </summary>
	/// <value>The cores package product getter.</value>
	public IProductGetter CoresProductGetter
	{
		private get { return m_coresProductGetter; }
		set { m_coresProductGetter = value; }
	}
	
	/// <summary>
	/// Gets or sets the product purchaser.
	/// </summary>
	/// <value>The product purchaser.</value>
	public IProductPurchaser ProductPurchaser
	{
		private get { return m_productPurchaser; }
		set { m_productPurchaser = value; }
	}

	/// <summary>
	/// Gets the cores package products.
	/// </summary>
	/// <value>The cores package products.</value>
	public List<InAppProduct> CoresPackageProducts
	{
		get { return CoresProductGetter.Products; }
	}

	/// <summary>
	/// Occurs when products were received.
	/// </summary>
	public event System.EventHandler<ProductsEventArgs> ProductsReceivedEvent;

	/// <summary>
	/// Occurs when product purchased event.
	/// </summary>
	public event System.EventHandler<ProductPurchasedEventArgs> ProductPurchasedEvent;
	
	/// <summary>
	/// Occurs when product purchase failed event.
	/// </summary>
	public event System.EventHandler<ProductPurchasedEventArgs> ProductPurchaseFailedEvent;

	/// <summary>
	/// Requests the products.
	/// </summary>
	public void RequestProducts()
	{
		CoresProductGetter.RequestProducts(products => { ReceiveCoresPackageProducts(products); });
	}

	/// <summary>
	/// Purchase the specified product.
	/// </summary>
	/// <param name="product">Product.</param>
	public void Purchase(InAppProduct product)
	{
		ProductPurchaser.Purchase(product, succeeded => { ProcessProductPurchased(product, succeeded); });
	}

	private void ProcessProductPurchased(InAppProduct product, bool succeeded)
	{
		ProductPurchasedEventArgs args = new ProductPurchasedEventArgs {
			Product = product,
			Succeeded = succeeded
		};
		if (succeeded)
		{
			if (ProductPurchasedEvent != null) ProductPurchasedEvent(this, args);
		}
		else
		{
			if (ProductPurchaseFailedEvent != null) ProductPurchaseFailedEvent(this, args);
		}
	}

	private void ReceiveCoresPackageProducts(List<InAppProduct> products)
	{
		SendProductsReceivedEvent();
	}

	private void SendProductsReceivedEvent()
	{
		if (ProductsReceivedEvent != null)
		{
			ProductsEventArgs args = new ProductsEventArgs()
			{
				CoresPackageProducts = CoresPackageProducts
			};
			ProductsReceivedEvent(this, args);
		}
	}
}
#endif
