/*
 * Owns the single Gameplay instance. Init loads its prefab through RescMgr, instantiates a copy
 * and hands it the game-over callback and the hero; restarts go straight to that copy.
 */
using System;
using UnityEngine;

public class GameplayManager
{
	private static readonly GameplayManager instance = new GameplayManager();
	public static GameplayManager Instance
	{
		get
		{
			return instance;
		}
	}

	static GameplayManager()
	{

	}

	GameplayManager()
	{

	}

	Gameplay gameplay;
    Action onGameOver;
    HeroData selectedHero;

    internal void StopGame()
	{
        gameplay.StopGame();
        UIManager.Instance.GamePlayUI.Reset();
	}

	public Gameplay GetGameplay()
	{
		return gameplay;
	}

    public void Init(GameplayUI gameUI, Action onGameOver, HeroData selectedHero)
    {
        // Only the first call does anything. Later calls keep the callback and hero from the first
        // call, and new heroes reach the game through RestartGame instead.
        if(gameplay == null)
        {
            this.onGameOver = onGameOver;
            this.selectedHero = selectedHero;
            RescMgr.Instance.GetGameObject("Prefabs/Gameplay/Gameplay", OnGameLoaded);
        }
    }

    void OnGameLoaded(GameObject gObj)
    {
        gameplay = gObj.GetComponent<Gameplay>();
        gameplay = MonoBehaviour.Instantiate(gameplay, Vector3.zero, Quaternion.identity);
        gameplay.SetGameOverListener(onGameOver);
        gameplay.Init(selectedHero);
    }

	public void RestartGame(HeroData hero)
	{
		gameplay.Restart(hero);	
	}

	public void RestartGame()
	{
		gameplay.Restart();
	}
}
