/*
 * Names the analytics events: tutorial skip or completion, run start, loss and retry, audio
 * toggles, coin and item purchases, coin spending, boost and hero use, and voucher redemption.
 */
using UnityEngine;

public enum AnalyticType
{
	tutorial_skip,
	tutorial_completed,
	player_start,
	player_lose,
	player_retry,
	sfx,
	bgm,
	buy_coin_pack,
	buy_item_pack,
	free_coin,
	coin_spend,
	use_boost_item,
	use_hero,
	use_hero_skill,
	redeem_voucher
}
