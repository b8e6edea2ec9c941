/*
 * Purchases an in-app product and reports the outcome as a bool to a callback.
 */
using System;

public interface IProductPurchaser
{
    void Purchase(InAppProduct product, Action<bool> callback);
}
