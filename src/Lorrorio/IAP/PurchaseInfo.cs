namespace Lorrorio.IAP
{
	/// <summary>
	/// Parent class for Receipt Verification
	/// </summary>       
	public class PurchaseInfo
	{
		public string Sku;
		/// <summary>
		/// Only the Apple service sets this, from StoreKit's Restored state.
		/// </summary>
		public bool Restored;
	}

	/// <summary>
	/// iOS specific purchase info used to talk to Receipt Validation
	/// </summary>
	public class ApplePurchaseInfo : PurchaseInfo
	{
		public string Receipt;
	}
}
