/// <summary>
/// Holds fixed user-facing strings for coin shortage, purchase confirmation, equip and unlock
/// labels, purchase failure and voucher states; BUY_WITH_COIN and UNLOCK_HERO are composite format
/// strings, where {0} takes the item or hero name, {1} the coin amount, and \n forces a line break.
/// </summary>
public static class CopyText
{
	public const string NOT_ENOUGH_COIN_GO_SHOP = "Not enough coin, do you want to go to Coin shop?";
	public const string BUY_WITH_COIN = "Do you want to buy {0} for {1} Coin?";
    public const string EQUIP = "Equip";
    public const string EQUIPPED = "Equipped";
    public const string UNLOCK = "Unlock";
    public const string UNLOCK_HERO = "Unlock {0} with \n{1} Coin?";

    public const string IAP_FAIL = "Your purchase has failed";

    public const string VOUCHER_FAIL = "YOUR VOUCHER IS NOT VALID\nPLEASE TRY AGAIN";
    public const string VOUCHER_EMPTY = "YOU MUST INPUT THE VOUCHER CODE";
    public const string VOUCHER_REDEEMED = "THE VOUCHER CODE IS ALREADY USED";
    public const string VOUCHER_READY = "INPUT YOUR VOUCHER CODE";
}
