/*
 * Drives the moves between app screens (intro, main menu, comic, tutorial and gameplay) through
 * UIManager states, and handles the end of a run. The first entry into gameplay or the tutorial
 * builds the gameplay through GameplayManager.Init and sets isGameplayInitiated; later ToGamePlay
 * calls restart it with the selected hero instead. OnGameOver is passed to GameplayManager as the
 * game-over listener and picks either the revive popup or the game-over popup.
 */
using System;
using MT.ThirdParty;
using BG;
using UnityEngine;

public sealed class GameManager
{
	private static readonly GameManager instance = new GameManager();
	public static GameManager Instance
	{
		get
		{
			return instance;
		}
	}

	static GameManager()
	{

	}

	GameManager()
	{

	}

	Camera gameplayCamera;

	/// <summary>
	/// Shared by ToTutorial and InitGameplay, so once either has run, ToGamePlay always goes
	/// through PlayAgain.
	/// </summary>
	bool isGameplayInitiated;

    public void Init(bool isSFXEnabled, bool isBGMEnabled, Action onUIInitialized)
	{
        // The intro state is set inside UIManager's completion callback, before onUIInitialized
        // runs, so the caller is told only after UI setup ends.
        UIManager.Instance.Init(isSFXEnabled, isBGMEnabled, ()=>
        {
            UIManager.Instance.SetState(ViewState.Intro);
            onUIInitialized();
        });
	}

	public void ToMainMenu()
	{
		// Restores normal time before showing the menu, whatever scale gameplay left.
		Time.timeScale = 1;
		UIManager.Instance.SetState(ViewState.MainMenu);
        UIManager.Instance.GetCoinContainer().UpdateCoin();

        TutorialManager.Instance.OfferTutorial();
	}

	public void ToComicStrip()
	{
		UIManager.Instance.comic.gameObject.SetActive(true);
	}

    public void ToGamePlay()
    {
        if(isGameplayInitiated)
        {
            PlayAgain();
        }
        else
        {
            InitGameplay();
        }
    }

    public void ToTutorial()
    {
        var selectedHero = UserDataManager.Instance.GetSelectedHero();
        GameplayManager.Instance.Init(UIManager.Instance.GamePlayUI, OnGameOver, selectedHero); 
        UIManager.Instance.SetState(ViewState.Tutorial);
        isGameplayInitiated = true;
    }

    void InitGameplay()
    {
        var selectedHero = UserDataManager.Instance.GetSelectedHero();
        GameplayManager.Instance.Init(UIManager.Instance.GamePlayUI, OnGameOver, selectedHero); 
        UIManager.Instance.SetState(ViewState.Gameplay);
        isGameplayInitiated = true;
        Analytic.Instance.SendUseItems(AnalyticType.use_hero, selectedHero.id);
        Analytic.Instance.SendPlayerPlayGame(AnalyticType.player_start, Gameplay.Instance.GetCoin(), (int) Gameplay.Instance.GetTotalDistance());
    }

    public void PlayAgain()
    {
        var selectedHero = UserDataManager.Instance.GetSelectedHero();
        UIManager.Instance.SetState(ViewState.Gameplay);
        GameplayManager.Instance.RestartGame(selectedHero); 

        Analytic.Instance.SendUseItems(AnalyticType.use_hero, selectedHero.id);
        Analytic.Instance.SendPlayerPlayGame(AnalyticType.player_start, Gameplay.Instance.GetCoin(), (int) Gameplay.Instance.GetTotalDistance());
    }

    /// <summary>
    /// Restarts without a hero argument, unlike PlayAgain, and is reported as a retry rather than a
    /// start.
    /// </summary>
    public void Restart()
    {
        GameplayManager.Instance.RestartGame();
        Analytic.Instance.SendPlayerPlayGame(AnalyticType.player_retry, Gameplay.Instance.GetCoin(), (int) Gameplay.Instance.GetTotalDistance());
    }

	public void OnGameOver()
    {
        var reviveOwned = UserDataManager.Instance.GetBoostItemAmount(BoostType.Revive);
		// Revive is offered only when the owned revive boosts cover the count the run now
		// requires: for example, 2 owned against 1 required shows the revive popup, while 0 owned
		// goes straight to game over. Both paths hide the magnet and double-coin bars.
		if(reviveOwned >= GameplayManager.Instance.GetGameplay().GetReviveRequired())
		{
            ShowReviveUI();
		}
        else
        {
            ShowGameOverUI();
        }
        
		UIManager.Instance.GamePlayUI.magnetBar.SetActive(false);
		UIManager.Instance.GamePlayUI.DoubleCoinBar.SetActive(false);
    }

    void ShowReviveUI()
    {
        UIManager.Instance.ShowPopup(Popup.ReviveUI, ShopState.None);
    }

	public void ShowGameOverUI()
	{
        int coin =GameplayManager.Instance.GetGameplay().GetCoin();
        int score = GameplayManager.Instance.GetGameplay().GetScore();

        ThirdParty.Instance.ShowInterstitialAdsDelayed();

		AudioManager.Instance.PlaySFX(SFX.lose);
		UIManager.Instance.GameOverPopUp.Show(score.ToString(), coin.ToString());
		AchievementManager.Instance.Achieve(AchievementType.Run, score);
		AchievementManager.Instance.Achieve(AchievementType.Fail, 0);

		Analytic.Instance.Send(AnalyticType.free_coin, coin, string.Empty);
        Analytic.Instance.SendPlayerPlayGame(AnalyticType.player_lose, coin, (int) Gameplay.Instance.GetTotalDistance());
	}
}
