namespace Lorrorio.IAP
{
	/// <summary>
	/// Store-independent fields shared by Google Play and Amazon purchase records; each store
	/// subclass adds its own.
	/// </summary>
	public class AndroidPurchaseInfo : PurchaseInfo
	{
		/// <summary>
		/// The type of item being purchased, either "subs" or "inapp"
		/// </summary>
		public string ItemType;

		/// <summary>
		/// The token that uniquely identifies this purchase
		/// </summary>
		public string Token;
	
	}

	/// <summary>
	/// Purchase record from Google Play, holding the order details alongside the raw data the store
	/// returned.
	/// </summary>
	public class GooglePurchaseInfo : AndroidPurchaseInfo
	{
		#region Properties

		/// <summary>
		/// A unique order identifier for the transaction. This identifier corresponds 
		/// to the Google Wallet Order ID.
		/// </summary>
		public string OrderId;

		/// <summary>
		/// The application package from which the purchase originated.
		/// </summary>
		public string PackageName;

		/// <summary>
		/// The time the product was purchased, in milliseconds since the epoch (Jan 1, 1970).
		/// </summary>
		public long PurchaseTime;

		/// <summary>
		/// The purchase state of the order. Possible values are 0 (purchased), 1 (canceled), or 2 (refunded).
		/// </summary>
		public int PurchaseState;

		/// <summary>
		/// A developer-specified string that contains supplemental information about an order.
		/// </summary>
		public string DeveloperPayload;

		/// <summary>
		/// The purchase data exactly as the store returned it, kept separately from the parsed
		/// fields above.
		/// </summary>
		public string OriginalJson;

		/// <summary>
		/// Store signature that goes with OriginalJson.
		/// </summary>
		public string Signature;
		public string Receipt;

		#endregion
	}

	/// <summary>
	/// Purchase record from the Amazon store; SubscriptionEndDate is kept as a string, not parsed.
	/// </summary>
	public class AmazonPurchaseInfo : AndroidPurchaseInfo
	{
		#region Properties

		/// <summary>
		/// Termination date of the subscription for subscription products
		/// </summary>
		public string SubscriptionEndDate;


		#endregion
	}
}
