/// <summary>
/// The voucher server's answer; value is the IAP id of the product the voucher gives.
/// </summary>
[System.Serializable]
public class VoucherData
{
	public string voucher_code;
	public string status;
	public string value;
}
