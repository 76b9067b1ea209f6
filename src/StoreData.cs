/// <summary>
/// A content id's entry in the store list.
/// </summary>
public class StoreData
{
	public string sku;
}
