#if IAP
using System.Collections.Generic;
using UnityEngine;

public class ProductsEventArgs : System.EventArgs
{
	/// <summary>
	/// Gets or sets the cores package products.
	/// </summary>
	/// <value>The cores package products.</value>
	public List<InAppProduct> CoresPackageProducts { get; set; }
}
#endif
