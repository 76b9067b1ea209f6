namespace Lorrorio.IAP
{
	/// <summary>
	/// A product as the store describes it; every field is text as the store returned it.
	/// </summary>
	public class SkuInfo
	{
		public string Sku;
		public string Title;
		public string Price;
		public string FormattedPrice;
		public string Description;
		public string Type;
		public string CurrencyCode;
	}
}
