/*
 * Keeps the player's saved state in PlayerPrefs as one JSON-serialized UserData, plus a separate
 * integer flag for the tutorial. Init must run before any other member, because until then
 * userData is null. Every change to settings, coins, score, boost items, heroes or selections is
 * written back at once through SaveData. Purchases in the shop spend coins only when the balance
 * covers the price, and in-app purchase rewards are turned into coin or boost item grants.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class UserDataManager {
	
	/// <summary>
	/// The explicit static constructor below makes this field initialize on first access to the
	/// type.
	/// </summary>
	private static readonly UserDataManager instance = new UserDataManager();
	
	private const string playerPrefsKey = "u_d";
	/// <summary>
	/// The tutorial flag lives outside the JSON blob, so resetting userData to defaults does not
	/// reset it.
	/// </summary>
	private const string tutorialKey = "tutorialSave";
	
	private bool isTutorialFinished;
	public bool IsTutorialFinished
	{
		get
		{
			return isTutorialFinished;
		}
	}

	private UserData userData;

	static UserDataManager() {}
	
	private UserDataManager() { }
	
	public static UserDataManager Instance{
		get{
			return instance;
		}
	}

	/// <summary>
	/// A missing or empty JSON string counts as a first run: defaults are built and saved at once.
	/// </summary>
	public void Init()
	{
		isTutorialFinished = PlayerPrefs.GetInt(tutorialKey) != 0;
		string jsonStr = PlayerPrefs.GetString(playerPrefsKey, string.Empty);
        if (string.IsNullOrEmpty(jsonStr))
        {
            InitDefaultData();
        }
        else
        {
            userData = JsonUtility.FromJson<UserData>(jsonStr);
        }
    }

    void InitDefaultData()
    {
        userData = new UserData();
        SaveData();
    }

	void SaveData(){
		PlayerPrefs.SetString(playerPrefsKey, JsonUtility.ToJson(userData));
        PlayerPrefs.Save();
	}

	#region Setting

	/// <summary>
	/// Stored as an "off" flag, so a fresh UserData, whose fields default to false, starts with
	/// sound enabled.
	/// </summary>
	public bool SFXEnabled{
		get{
			return !userData.is_sfx_off;
		}

		set{
			userData.is_sfx_off = !value;
			SaveData();
		}
	}

	public bool BGMEnabled{
		get{
			return !userData.is_bgm_off;
		}

		set{
			userData.is_bgm_off = !value;
			SaveData();
		}
	}

	#endregion

	#region Shop

	/// <summary>
	/// An unknown type logs an error and returns 0, the same value as an owned item with zero
	/// count.
	/// </summary>
	public int GetBoostItemAmount(BoostType type) {
		OwnedItem ownedItem = userData.owned_item.Find(item => item.id == type);
		if(ownedItem != null) {
			return ownedItem.amount;
		}

		Debug.LogError("invalid boost type: "+type);
		return 0;
    }

	/// <summary>
	/// Returns the new count, or 0 without saving when no entry has that type.
	/// </summary>
	public int AddBoostItem(BoostType boostType, int amount){
		int newOwned = 0;
		for(int i = 0; i < userData.owned_item.Count; i++){
			if(userData.owned_item[i].id == boostType){
				userData.owned_item[i].amount += amount;
				newOwned = userData.owned_item[i].amount;
				SaveData();
				break;
			}
		}
		return newOwned;
	}

	/// <summary>
	/// Fails without changing anything when the count is too small: spending 3 with 2 owned returns
	/// false.
	/// </summary>
	public bool SpendBoostItem(BoostType boostType, int amount){
		for(int i = 0; i < userData.owned_item.Count; i++){
			if(userData.owned_item[i].id == boostType && userData.owned_item[i].amount >= amount){
				userData.owned_item[i].amount -= amount;
				SaveData();

                Analytic.Instance.SendUseItems(AnalyticType.use_boost_item, boostType.ToString());
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Dictionary.Add throws if two entries share an id.
	/// </summary>
	public Dictionary<string, bool> LoadHeroesUnlockStat() {
		Dictionary<string, bool> unlockStat = new Dictionary<string, bool>();
		foreach(HeroUnlock heroUnlock in userData.hero_unlock) {
			unlockStat.Add(heroUnlock.id, heroUnlock.is_unlocked);
		}
		return unlockStat;
	}

	/// <summary>
	/// The price is taken from the coins only when it is covered: 500 coins and a price of 300
	/// leave 200 and unlock the hero.
	/// </summary>
	public bool UnlockHero(string heroId) {
		for(int i = 0; i < userData.hero_unlock.Count; i++) {
			if(userData.hero_unlock[i].id == heroId) {
				int price = DataManager.Instance.GetHeroUnlockPrice(heroId);
				if(userData.coin >= price) {
					userData.hero_unlock[i].is_unlocked = true;
					userData.coin -= price;
					SaveData();

                    Analytic.Instance.Send(AnalyticType.coin_spend, price, heroId);

					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// When several entries match, the last one found is used. With 100 coins, a price of 80 and
	/// amount 3, the coins drop to 20 and the item count rises by 3.
	/// </summary>
	public bool TryBuyBoostItem(BoostType boostType,int amount, int coinPrice){		
		int ownedItemIndex = -1;
		for(int i = 0; i < userData.owned_item.Count; i++){
			if(userData.owned_item[i].id == boostType){
				ownedItemIndex = i;
			}
		}
		bool buySuccessful = false;
		if(ownedItemIndex > -1){
			OwnedItem ownedItem = userData.owned_item[ownedItemIndex];
			if(userData.coin >= coinPrice){
				userData.coin -= coinPrice;	
				ownedItem.amount += amount;
				userData.owned_item[ownedItemIndex] = ownedItem;
				SaveData();

				buySuccessful = true;
			}
		} 
		else{
			Debug.LogError("invalid boost type amount: " + boostType);
			buySuccessful = false;
		}
		return buySuccessful;
	}

	public void SetSelectedHero(string heroId) {
		userData.selected_hero = heroId;
		SaveData();
	}

	public HeroData GetSelectedHero(){
		return DataManager.Instance.GetData(userData.selected_hero);
	}

	#endregion

	#region Coin
	public void AddCoin(int amount){
		userData.coin += amount;
		SaveData();
	}

	/// <summary>
	/// Keeps only the best score: with 120 stored, SetScore(100) changes and saves nothing.
	/// </summary>
	public void SetScore(int amount){
		if(userData.score < amount)
		{
			userData.score = amount;
			SaveData();
		}
	}

	public int GetScore(){
		return userData.score;
	}

	public int GetCoin(){
		return userData.coin;
	}

	#endregion


    /// <summary>
    /// Each reward saves separately; reward types with no case are ignored.
    /// </summary>
    public void OnPurchaseSuccess(IAPItem iapItem)
    {
        IAPItemReward[] rewards = iapItem.rewards;

        for (int i = 0; i < rewards.Length; i++)
        {
            switch (rewards[i].iapRewardType)
            {
                case IAPRewardType.Coin:
                    AddCoin(rewards[i].amount);
                    break;
                case IAPRewardType.Barrier:
                    AddBoostItem(BoostType.ShieldBarrier, rewards[i].amount);
                    break;
                case IAPRewardType.Dash:
                    AddBoostItem(BoostType.StartDash, rewards[i].amount);
                    break;
                case IAPRewardType.DoubleCoin:
                    AddBoostItem(BoostType.DoubleCoin, rewards[i].amount);
                    break;
                case IAPRewardType.Magnet:
                    AddBoostItem(BoostType.CoinMagnet, rewards[i].amount);
                    break;
                case IAPRewardType.Revive:
                    AddBoostItem(BoostType.Revive, rewards[i].amount);
                    break;
            }
        }
	}

	#region item selection
	public void SetSelectedItem(BoostType boostType){		
		userData.selected_boost_item = boostType;
		SaveData();
	}

	public BoostType GetSelectedItem(){
		return userData.selected_boost_item;
	}
	#endregion

	/// <summary>
	/// Written to its own PlayerPrefs key and not through SaveData.
	/// </summary>
	public void FinishTutorial()
	{
		PlayerPrefs.SetInt(tutorialKey, 1);
		isTutorialFinished = true;
	}
}

[System.Serializable]
public class HeroUnlock {
	public string id;
	public bool is_unlocked;

	public HeroUnlock(string heroId, bool unlockStat) {
		id = heroId;
		is_unlocked = unlockStat;
	}
}

/// <summary>
/// Serializable so JsonUtility can round-trip it; the field names become the JSON keys.
/// </summary>
[System.Serializable]
public class UserData{
	public bool is_bgm_off;
	public bool is_sfx_off;
	public int coin;
	public int score;
	public string selected_hero;
	public BoostType selected_boost_item;

	public List<OwnedItem> owned_item = new List<OwnedItem>();
	public List<HeroUnlock> hero_unlock = new List<HeroUnlock>();

	/// <summary>
	/// Config.heroes_id must be non-empty, since the first hero is unlocked and selected by index
	/// 0. Each boost type from DataManager gets one entry with a count of 0.
	/// </summary>
	public UserData() {
		for(int i = 0; i < Config.heroes_id.Length; i++) {
			hero_unlock.Add(new HeroUnlock(Config.heroes_id[i], false));
		}
		hero_unlock[0].is_unlocked = true;
		selected_hero = Config.heroes_id[0];
		
		BoostData[] boostData = DataManager.Instance.LoadAllBoostData();
		for(int i = 0; i < boostData.Length; ++i){
			owned_item.Add(new OwnedItem(boostData[i].boost_type, 0));
		}
		coin = Config.initial_coin;
	}
}
