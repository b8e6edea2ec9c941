/*
 * Holds a list of in-app products and requests products through a callback that receives the list.
 */
using System;
using System.Collections.Generic;

public interface IProductGetter
{
    List<InAppProduct> Products{ get; }
    void RequestProducts(Action<List<InAppProduct>> callback);
}
