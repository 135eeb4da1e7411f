/*
 * Builds one hidden instance of each hero model under this object, then shows one at a time for
 * the secondary camera. LoadAllHeroesModels resets heroList and asks RescMgr for each prefab.
 * OnHeroLoaded appends each instance as it arrives, so list order follows the order of the
 * callbacks, and it skips a null prefab. ShowHero and the hide methods only switch the instances
 * and the camera on or off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HeroSelection : SingletonMonoBehaviour<HeroSelection>
{
    private List<GameObject> heroList;

    public GameObject secondaryCamera;

    public void LoadAllHeroesModels()
    {
        heroList = new List<GameObject>();

        foreach (string heroId in Config.heroes_id)
        {
            LoadHeroModelsFromResources(SingletonMonoBehaviour<DataManager>.Instance.GetData(heroId).id);
        }
    }

    public void ShowHero(int index)
    {
        HideAllHeroes();
        // An index past the loaded list leaves every hero hidden but still turns the camera on.
        if (index < heroList.Count)
        {
            heroList[index].SetActive(true);
        }

        secondaryCamera.SetActive(true);
    }

    public void HideAllHeroes()
    {
        secondaryCamera.SetActive(false);
        // HideHeroesModel does the same without touching the camera.
        heroList.ForEach(hero => hero.SetActive(false));
    }

    public void HideHeroesModel()
    {
        heroList.ForEach(hero => hero.SetActive(false));
    }

    public int GetTotalHeroes()
    {
        return Config.heroes_id.Length;
    }

    private void LoadHeroModelsFromResources(string path)
    {
        SingletonMonoBehaviour<RescMgr>.Instance.GetGameObject(Config.HERO_PREFAB_PATH + path, OnHeroLoaded);
    }

    private void OnHeroLoaded(GameObject prefab)
    {
        if (prefab != null)
        {
            GameObject newHero = Instantiate(prefab, transform, false);
            newHero.SetActive(false);
            heroList.Add(newHero);
        }
    }
}
