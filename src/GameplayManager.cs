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

	Gameplay gameplay1;
    Action onGameOver;
    HeroData selectedHero;

    internal void StopGame()
	{
        gameplay1.StopGame();
        UIManager.Instance.GamePlayUI.Reset();
	}

	public Gameplay GetGameplay()
	{
		return gameplay1;
	}

    public void Init(GameplayUI gameUI, Action onGameOver, HeroData selectedHero)
    {
        // Runs only once: later calls keep the first onGameOver and hero, so a different hero
        // needs RestartGame(hero).
        if(gameplay1 == null)
        {
            this.onGameOver = onGameOver;
            this.selectedHero = selectedHero;
            RescMgr.Instance.GetGameObject("Prefabs/Gameplay/Gameplay", OnGameLoaded);
        }
    }

    void OnGameLoaded(GameObject gObj)
    {
        gameplay1 = gObj.GetComponent<Gameplay>();
        // The loaded prefab is a template; the scene uses a clone placed at the origin.
        gameplay1 = MonoBehaviour.Instantiate(gameplay1, Vector3.zero, Quaternion.identity);
        // The listener is set before Init, so a game over raised during Init still reaches it.
        gameplay1.SetGameOverListener(onGameOver);
        gameplay1.Init(selectedHero);
    }

	public void RestartGame(HeroData hero)
	{
		gameplay1.Restart(hero);	
	}

	public void RestartGame()
	{
		gameplay1.Restart();
	}
}
