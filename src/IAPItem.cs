/// <summary>
/// A store product as the game shows it; productId is one of Config's iap ids.
/// </summary>
public class IAPItem
{
	public string productId;
	public string productTitle;
	public string description;
	/// <summary>
	/// The store's localized price text, empty when the store is not ready.
	/// </summary>
	public string price;
	public IAPItemReward[] rewards;
}
