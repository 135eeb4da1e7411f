/*
 * Loads the game's JSON tables from Resources when Init is called: first the game matrix, whose
 * values are copied into GameMatrix's static fields, then the boost table, then one file per hero
 * id in Config.heroes_id. The loads run one after another, and OnFinish fires only after all of
 * them are parsed, so the getters are for use after that.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class DataManager : SingletonMonoBehaviour<DataManager>
{
    Dictionary<string, HeroData> heroData = new Dictionary<string, HeroData>();
    BoostData[] boostData;
    
    public void Init(Action OnFinish)
    {
        StartCoroutine(_Init(OnFinish));
    }

    /// <summary>
    /// Each LoadTextAsset overwrites this shared request, and _Init reads it right after the
    /// matching load is awaited; starting another LoadTextAsset in between would change what gets
    /// parsed.
    /// </summary>
    ResourceRequest rr;
    IEnumerator _Init(Action OnFinish)
    {
        yield return StartCoroutine(LoadTextAsset(Config.rawDataPath, Config.gameMatrixName));
        var _gameMatrixData = JsonUtility.FromJson<GameMatrixData>((rr.asset as TextAsset).text);
        GameMatrix.iap_coin_reward = _gameMatrixData.iap_coin_reward;
        GameMatrix.initial_coin = _gameMatrixData.initial_coin;
        GameMatrix.iap_pack_1_reward = _gameMatrixData.iap_pack_1_reward.ToArray();
        GameMatrix.iap_pack_2_reward = _gameMatrixData.iap_pack_2_reward.ToArray();
        GameMatrix.iap_pack_3_reward = _gameMatrixData.iap_pack_3_reward.ToArray();
        GameMatrix.iap_pack_4_reward = _gameMatrixData.iap_pack_4_reward.ToArray();

        yield return StartCoroutine(LoadTextAsset(Config.rawDataPath, Config.boostData));
        var cont = JsonUtility.FromJson<BoostDataContainer>((rr.asset as TextAsset).text);
        this.boostData = cont.boost_data;

        yield return new WaitForFixedUpdate();

        // Heroes are keyed by their id, so a repeated id, or a second run of Init, makes Add
        // throw.
        for(int i = 0; i < Config.heroes_id.Length; ++i)
        {
            yield return StartCoroutine(LoadTextAsset(Config.heroesRawDataPath, Config.heroes_id[i]));
            var hd = JsonUtility.FromJson<HeroData>((rr.asset as TextAsset).text);
            heroData.Add(Config.heroes_id[i], hd);
        }

        OnFinish?.Invoke();
    }

    IEnumerator LoadTextAsset(string folderPath, string textAssetName)
    {
        rr = Resources.LoadAsync(folderPath + "/" + textAssetName);
        yield return rr;
    }

    public BoostData[] LoadAllBoostData()
    {
        return boostData;
    }

    public HeroData GetData(string heroId)
    {
        // Throws KeyNotFoundException for an id not in Config.heroes_id, or when called before the
        // hero files are loaded; GetHeroUnlockPrice behaves the same way.
        return this.heroData[heroId];
    }

    public int GetHeroUnlockPrice(string heroId)
    {
        return this.heroData[heroId].unlock_price;
    }
}

[Serializable]
public class GameMatrixData
{
    public List<int> iap_coin_reward;
    public List<IAPItemReward> iap_pack_1_reward;
    public List<IAPItemReward> iap_pack_2_reward;
    public List<IAPItemReward> iap_pack_3_reward;
    public List<IAPItemReward> iap_pack_4_reward;
    public int initial_coin;
}

[Serializable]
public class BoostDataPack
{
	public string name;
	public string icon;
	public int price;
	public int amount;
}

[Serializable]
public class BoostDataContainer
{
    public BoostData[] boost_data;
}
