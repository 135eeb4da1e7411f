/*
 * Static game-wide values: coin rewards, restarts before an ad, starting coins and reward lists
 * per pack. Only restart_times_to_show_ads has a default here.
 */
using System.Collections.Generic;

public class GameMatrix
{
    public static List<int> iap_coin_reward;
    public static int restart_times_to_show_ads = 2;
    public static int initial_coin;
    public static IAPItemReward[] iap_pack_1_reward;
    public static IAPItemReward[] iap_pack_2_reward;
    public static IAPItemReward[] iap_pack_3_reward;
	public static IAPItemReward[] iap_pack_4_reward;
}
