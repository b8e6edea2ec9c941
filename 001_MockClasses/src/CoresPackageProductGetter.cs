#if IAP
public class CoresPackageProductGetter : InAppPurchaseProductGetter
{

	protected override string[] IosProductIds
	{
		get { return new string[] { "675196306", "675274585", "675282009" }; }
	}
	
	protected override string[] AndroidSkus
	{
		get { return new string[] { }; }
	}
}
#endif
