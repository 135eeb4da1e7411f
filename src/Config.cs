/*
 * Program-wide constants: resource paths, the game title, in-app purchase ids, coin and ad
 * amounts, theme-change distance bounds and run speeds. The static constructor fills heroes_id and
 * the map from purchase ids to display names before any static member is first used. The ad flags
 * are mutable statics, unlike the rest.
 */
using System.Collections.Generic;

public class Config
{
	public const string gameMatrixName = "game_matrix";
    public const string boostData = "boost_data";

    public const string rawDataPath = "raw_data";

    public const string heroesRawDataPath = "raw_data/heroes";

    public const string GAME_TITLE = "MANEVALL: Rescue Mission";
   
    /// <summary>
    /// Order matters: callers index it by casting a HeroName value, as in
    /// heroes_id[(int)HeroName.HANA].
    /// </summary>
    public static readonly string[] heroes_id;
    public const string coin_multiplier = "coin_multiplier";
    public const string HERO_PREFAB_PATH = "Prefabs/Heroes/";

    /// <summary>
    /// Keyed by the iap_* constants below; indexing it with any other id throws
    /// KeyNotFoundException.
    /// </summary>
    public static readonly Dictionary<string, string> iap_name;

    public const string iap_coin_1 = "coin_1";
    public const string iap_coin_2 = "coin_2";
    public const string iap_coin_3 = "coin_3";
    public const string iap_pack_1 = "pack_1";
    public const string iap_pack_2 = "pack_2";
    public const string iap_pack_3 = "pack_3";
	public const string iap_pack_4 = "pack_4";

	public const int initial_coin = 0;
    public const int adsRewardCoin = 500;

    /// <summary>
    /// Together with the max below, this bounds theme changes between 150 and 500 distance units.
    /// </summary>
    public const float minDistanceToChangeTheme = 150f;
    public const float maxDistanceToChangeTheme = 500f;

    public const float dashSpeed = 25f;
    public const float normalSpeed = 10f;

    static Config()
    {
        heroes_id = new string[]{ "oliver", "bob", "noir", "charles", "hana", "hugo", "mura" };

        iap_name = new Dictionary<string, string>
        {
            { iap_coin_1, "Bag of Coin" },
            { iap_coin_2, "Box of Coin" },
            { iap_coin_3, "Cart of Coin" },
            { iap_pack_1, "Fluffy Pack" },
            { iap_pack_2, "Bouncy Pack" },
            { iap_pack_3, "Sky Rocket Pack" },
			{ iap_pack_4, "Royale Pack" }
        };
    }

    #region Ads

    public static bool isUnityAdsEnabled = true;
    public static bool isAdsDebug = false;

    #endregion

    public const string comicKey = "cKey";
    public const string rateKey = "rKey";
}
