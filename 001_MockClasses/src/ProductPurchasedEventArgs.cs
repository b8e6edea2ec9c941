#if IAP
using UnityEngine;

public class ProductPurchasedEventArgs : System.EventArgs
{
	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="ProductPurchasedEventArgs"/> purchase succeeded.
	/// </summary>
	/// <value><c>true</c> if succeeded; otherwise, <c>false</c>.</value>
	public bool Succeeded { get; set; }
	
	/// <summary>
	/// Gets or sets the product.
	/// </summary>
	/// <value>The product.</value>
	public InAppProduct Product { get; set; }
}
#endif
