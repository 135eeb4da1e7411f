using System.Collections.Generic;

/// <summary>
/// Sends each game event to Unity Analytics as one custom event named after its AnalyticType.
/// </summary>
public sealed class Analytic
{
	private static readonly Analytic instance = new Analytic();

	private Analytic() { }

	public static Analytic Instance
	{
		get
		{
			return instance;
		}
	}

	/// <summary>
	/// Unity Analytics is switched on by Initializer and needs no setup of its own.
	/// </summary>
	public void Init() { }

	public void Send(AnalyticType type, int value, string info)
	{
		CustomEvent(type, new Dictionary<string, object> { { "value", value }, { "info", info } });
	}

	public void SendUseItems(AnalyticType type, string itemId)
	{
		CustomEvent(type, new Dictionary<string, object> { { "item_id", itemId } });
	}

	public void SendPlayerPlayGame(AnalyticType type, int coin, int distance)
	{
		CustomEvent(type, new Dictionary<string, object> { { "coin", coin }, { "distance", distance } });
	}

	public void SendRedeemVoucher(string productId, string voucherCode)
	{
		CustomEvent(AnalyticType.redeem_voucher,
			new Dictionary<string, object> { { "product_id", productId }, { "voucher_code", voucherCode } });
	}

	void CustomEvent(AnalyticType type, Dictionary<string, object> data)
	{
		UnityEngine.Analytics.Analytics.CustomEvent(type.ToString(), data);
	}
}
