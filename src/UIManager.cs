/*
 * Builds and drives the game's whole UI on one canvas: it creates the loading panel at start, then
 * streams every panel, HUD and popup prefab in one after another, instantiating each inactive
 * under the canvas. SetState switches between whole screens, while ShowPopup shows popups and
 * pushes them onto a list that works as a stack. Escape in Update hides the popup on top, or asks
 * to quit when the main menu has nothing open. Popups report Android back presses through their
 * clickAndroidBack events, which pop the stack or hide the dialog dimmer. Init has to finish
 * before any other public method is called, because until then the panel fields are null.
 */
using System;
using BG;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

public class UIManager : SingletonMonoBehaviour<UIManager>
{
	public static readonly Vector3 v3zero = new Vector3(0, 0, 0);

	Intro intro;
	MainMenu mainMenu;
	GameplayUI gamePlay;
	GameOver gameOver;
	Setting settingPopup;
    RateUs rateUs;
	Redeem redeemPopup;
	CoinContainer coinHUD;
    HighscoreContainer scoreHUD;
	CountDownUI countdownHUD;
    PreparePlay preparePlay;
	ShopContainer shopContainer;
	Pause pausePopup;
	Loading loading;
	ConfirmPopup confirmPopup;
	MessagePopup messagePopup;
	/// <summary>
	/// Both dimmers are made from the same Dimmer prefab but toggle on their own: popUpDimmer sits
	/// behind the stacked popups, and dialogDimmer sits behind the confirm and message dialogs.
	/// </summary>
	GameObject popUpDimmer;
    GameObject dialogDimmer;
    public GameObject shiningLight;

	const string panelPath = "Prefabs/UI/";
	const string popupPath = "Prefabs/UI/Popup/";
	const string hudPath = "Prefabs/UI/HUD/";
    public Canvas canvas;

	/// <summary>
	/// Written only by SetState; Update reads it to decide whether Escape with no open popup offers
	/// to quit.
	/// </summary>
	ViewState currViewState;

	ReviveUI reviveUI;

    public ComicStrip comic;

	/// <summary>
	/// Set at the very end of InitWait, so OnDisable unhooks events only when every popup field is
	/// assigned.
	/// </summary>
	bool isInitialized;

	public GameplayUI GamePlayUI{
		get{
			return gamePlay;
		}
	}

	public GameOver GameOverPopUp{
		get{
			return gameOver;
		}
	}

	public CountDownUI countdownUI{
		get{
			return countdownHUD;
		}
	}

	public ShopContainer Shop{
		get{
			return shopContainer;
		}
	}

	public Loading LoadingUI{
		get{
			return loading;
		}
	}

	public GameObject PopUpDimmer{
		get{
			return popUpDimmer;
		}
	}

    public GameObject DialogDimmer
    {
        get
        {
            return dialogDimmer;
        }
    }

	/// <summary>
	/// Holds the shown popups in order, newest last; Escape hides the last one, and
	/// RemoveLastShownPopup pops it.
	/// </summary>
	List<PopupBase> currShownPopup = new List<PopupBase>();

	/// <summary>
	/// onInitialized runs only after all prefabs are loaded and instantiated, so it is the earliest
	/// safe point to call SetState or ShowPopup.
	/// </summary>
	public void Init(bool isSFXEnabled, bool isBGMEnabled, Action onInitialized){
		StartCoroutine(InitWait(isSFXEnabled, isBGMEnabled, onInitialized));
	}

	/// <summary>
	/// Loaded synchronously, unlike the rest, so the loading panel is already on screen while
	/// InitWait streams the other prefabs.
	/// </summary>
	void Start(){
		GameObject obj;
		obj = Resources.Load<GameObject>(panelPath + "Loading");
		obj = Instantiate(obj, v3zero, Quaternion.identity);
		obj.transform.SetParent(canvas.transform, false);
		loading = Load<Loading>(obj);
		loading.gameObject.SetActive(true);
	}

	/// <summary>
	/// Each step must finish before the next one starts, because all of them share the single
	/// resourceRequest field, which the following load overwrites.
	/// </summary>
	IEnumerator InitWait(bool isSFXEnabled, bool isBGMEnabled, Action onInitialized){
		yield return StartCoroutine(LoadGameObject(panelPath + "Intro"));
        intro = Load<Intro>(GetGameObject(resourceRequest.asset));
        yield return StartCoroutine(LoadGameObject(panelPath + "ComicStrip"));
        comic = Load<ComicStrip>(GetGameObject(resourceRequest.asset));
		yield return StartCoroutine(LoadGameObject(panelPath + "MainMenu"));
		mainMenu = Load<MainMenu>(GetGameObject(resourceRequest.asset));
		yield return StartCoroutine(LoadGameObject(panelPath + "GameplayUI"));
        gamePlay = Load<GameplayUI>(GetGameObject(resourceRequest.asset));
		yield return StartCoroutine(LoadGameObject(hudPath + "CoinContainer"));
        coinHUD = Load<CoinContainer>(GetGameObject(resourceRequest.asset));
        coinHUD.UpdateCoin();
		yield return StartCoroutine(LoadGameObject(hudPath + "HighscoreContainer"));
        scoreHUD = Load<HighscoreContainer>(GetGameObject(resourceRequest.asset));
		yield return StartCoroutine(LoadGameObject(panelPath + "Dimmer"));
		popUpDimmer = GetGameObject(resourceRequest.asset);
        yield return StartCoroutine(LoadGameObject(popupPath + "PreparePlay"));
        preparePlay = Load<PreparePlay>(GetGameObject(resourceRequest.asset));
        // Back presses on this popup pop it from currShownPopup and, when it was the last one,
        // clear the popup dimmer.
        preparePlay.clickAndroidBack += RemoveLastShownPopup;

		yield return StartCoroutine(LoadGameObject(hudPath + "CountDownUI"));
		countdownHUD = Load<CountDownUI>(GetGameObject(resourceRequest.asset));

        yield return StartCoroutine(LoadGameObject(popupPath + "ShopContainer"));
        shopContainer = Load<ShopContainer>(GetGameObject(resourceRequest.asset));
        shopContainer.clickAndroidBack += RemoveLastShownPopup;

        yield return StartCoroutine(LoadGameObject(popupPath + "Setting"));
        settingPopup = Load<Setting>(GetGameObject(resourceRequest.asset));
        settingPopup.Init(isSFXEnabled, isBGMEnabled);
        settingPopup.clickAndroidBack += RemoveLastShownPopup;
        yield return StartCoroutine(LoadGameObject(popupPath + "RedeemPopup"));
        redeemPopup = Load<Redeem>(GetGameObject(resourceRequest.asset));
        redeemPopup.clickAndroidBack += RemoveLastShownPopup;

        // A second Dimmer instance, so dialogs can dim the screen without touching the popup
        // dimmer's state.
        yield return LoadGameObject(panelPath + "Dimmer");
        dialogDimmer = GetGameObject(resourceRequest.asset);

        yield return StartCoroutine(LoadGameObject(popupPath + "Revive"));
		reviveUI = Load<ReviveUI>(GetGameObject(resourceRequest.asset));
        reviveUI.clickAndroidBack += RemoveLastShownPopup;

        yield return StartCoroutine(LoadGameObject(popupPath + "GameOver"));
        gameOver = Load<GameOver>(GetGameObject(resourceRequest.asset));

        yield return StartCoroutine(LoadGameObject(popupPath + "Pause"));
        pausePopup = Load<Pause>(GetGameObject(resourceRequest.asset));
        pausePopup.clickAndroidBack += RemoveLastShownPopup;

        yield return StartCoroutine(LoadGameObject(popupPath + "ConfirmPopup"));
        confirmPopup = Load<ConfirmPopup>(GetGameObject(resourceRequest.asset));
        yield return StartCoroutine(LoadGameObject(popupPath + "RateUs"));
        rateUs = Load<RateUs>(GetGameObject(resourceRequest.asset));
        rateUs.clickAndroidBack += RemoveLastShownPopup;
        confirmPopup.clickAndroidBack += RemoveDialogPopup;

        yield return StartCoroutine(LoadGameObject(popupPath + "MessagePopup"));
        messagePopup = Load<MessagePopup>(GetGameObject(resourceRequest.asset));
        messagePopup.clickAndroidBack += RemoveDialogPopup;

        HeroSelection.Instance.LoadAllHeroesModels();

		// Children later in the canvas hierarchy draw on top, so moving Loading last keeps it
		// above every panel instantiated after it.
		loading.transform.SetAsLastSibling();

		isInitialized = true;
        // onInitialized must not be null, or Invoke throws after loading is done.
        onInitialized.Invoke();
	}

	T Load<T>(GameObject gameObj){
		return gameObj.GetComponent<T>();
	}

	/// <summary>
	/// Shared by LoadGameObject and the caller in InitWait, which reads asset right after the yield
	/// and before the next load replaces the request.
	/// </summary>
	ResourceRequest resourceRequest;
	IEnumerator LoadGameObject(string prefabPath){
		resourceRequest = Resources.LoadAsync<GameObject>(prefabPath);

		yield return resourceRequest;
	}
	/// <summary>
	/// The clone starts inactive and keeps the prefab's position. The false argument to SetParent
	/// keeps its local layout relative to the canvas instead of its world position.
	/// </summary>
	GameObject GetGameObject(UnityEngine.Object uObj){
		GameObject go = uObj as GameObject;

		go = Instantiate<GameObject>(go, go.transform.position, Quaternion.identity);
		go.SetActive(false);
        go.transform.SetParent(canvas.transform, false);
		return go;
	}

    public PreparePlay GetPreparePlay()
    {
        return preparePlay;
    }

    public CoinContainer GetCoinContainer()
    {
        return coinHUD;
    }

	/// <summary>
	/// Each screen state hides the other screens and also drops from currShownPopup any popup it
	/// hides, so the stack never points at something invisible.
	/// </summary>
	public void SetState(ViewState viewState){
		currViewState = viewState;
		switch(viewState){
		case ViewState.Intro:
			loading.gameObject.SetActive(false);
			intro.Show();
			break;

		case ViewState.MainMenu:
			mainMenu.Show();
			mainMenu.ShowHeroRawImage();
			intro.Hide();
			gameOver.Hide();
            // Only an open pause popup is hidden and unlisted; otherwise the list is left
            // unchanged.
            if (pausePopup.gameObject.activeInHierarchy)
            {
                pausePopup.Hide();
                currShownPopup.Remove(pausePopup);
            }
			gamePlay.Hide();
            popUpDimmer.SetActive(false);
            coinHUD.Show();
            scoreHUD.Show();
			break;

		case ViewState.Gameplay:
			mainMenu.Hide();
			gameOver.Hide();
			preparePlay.Hide();
            currShownPopup.Remove(preparePlay);
			gamePlay.Show();
            popUpDimmer.SetActive(false);
            coinHUD.Hide();
            scoreHUD.Hide();
			break;

		// Like Gameplay, but gamePlay is hidden too, so the tutorial runs without the gameplay
		// HUD.
		case ViewState.Tutorial:
			mainMenu.Hide();
			gameOver.Hide();
			preparePlay.Hide();
            currShownPopup.Remove(preparePlay);
            gamePlay.Hide();
            popUpDimmer.SetActive(false);
            coinHUD.Hide();
            scoreHUD.Hide();
			break;
		}
	}

	/// <summary>
	/// shopState is used only for the shop; the other cases ignore it. Pause and GameOver are not
	/// handled here, so they are reached through GetPopup.
	/// </summary>
	public void ShowPopup(Popup popup, ShopState shopState = ShopState.None){
		switch(popup){
		case Popup.Setting:
            settingPopup.Show();
            currShownPopup.Add(settingPopup);
            popUpDimmer.SetActive(true);
			break;

        case Popup.PreparePlay:
            preparePlay.Show();
            currShownPopup.Add(preparePlay);
            popUpDimmer.SetActive(true);
            break;

        case Popup.RateUs:
            rateUs.Show();
            currShownPopup.Add(rateUs);
            popUpDimmer.SetActive(true);
            break;

		case Popup.Redeem:
			redeemPopup.Show();
            currShownPopup.Add(redeemPopup);
            popUpDimmer.SetActive(true);
			break;

		case Popup.ShopContainer:
			shopContainer.Show(shopState);
            // The shop can be shown again while already open, for example with a different
            // shopState, so it is added only once to keep one stack entry per open shop.
            if (!currShownPopup.Contains(shopContainer))
            {
                currShownPopup.Add(shopContainer);
            }
			popUpDimmer.SetActive(true);
            dialogDimmer.SetActive(false);
			break;

		case Popup.ReviveUI:
			reviveUI.Show();
			currShownPopup.Add(reviveUI);
			popUpDimmer.SetActive(true);
			break;
		}
		// Clears the UI selection after every call, including for popups that no case handles.
		EventSystem.current.SetSelectedGameObject(null);
	}

	void DisableMainMenuHeroSelection(){
		if(mainMenu.isActiveAndEnabled) mainMenu.HideHeroRawImage();
	}

	/// <summary>
	/// Returns null for every popup except Pause and GameOver.
	/// </summary>
	public PopupBase GetPopup(Popup popup){
		switch(popup){
			case Popup.Pause:
			return pausePopup;

			case Popup.GameOver:
			return gameOver;
		}
		return null;
	}

	void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape) && UserDataManager.Instance.IsTutorialFinished)
		{
			int popupCount = currShownPopup.Count;
			// While the revive popup is visible, Escape does nothing in gameplay, and in the main
			// menu it falls through to the quit prompt.
			if (popupCount > 0 && !isReviveVisible)
			{
				HideShownPopup(popupCount - 1);
			}
			else if (currViewState == ViewState.MainMenu)
			{
				dialogDimmer.SetActive(true);
                confirmPopup.Show("Are you sure want to exit MANEVALL: Rescue Mission?",
					delegate ()
					{
						Application.Quit();
					}, delegate ()
					{
                        dialogDimmer.SetActive(false);
					});
			}
		}
	}

	public void CreateConfirmPopUp(string confirmText, Action onOKClicked, Action onCancelClicked = null){
        confirmPopup.Show(confirmText, onOKClicked, onCancelClicked);
        dialogDimmer.SetActive(true);
	}

	public void CreateMessagePopup(string message){
        messagePopup.Show(message);
        dialogDimmer.SetActive(true);
	}

	public void DisableRate(){
		mainMenu.DisableRate();
	}

	public bool isReviveVisible
	{
		get
		{
			return reviveUI.gameObject.activeInHierarchy;
		}
	}

	public bool isGameOverVisible
	{
		get
		{
			return gameOver.gameObject.activeInHierarchy;
		}
	}

    /// <summary>
    /// Only hides and plays the back sound; the entry stays in currShownPopup until
    /// RemoveLastShownPopup pops it through a clickAndroidBack event.
    /// </summary>
    private void HideShownPopup(int index)
	{
		AudioManager.Instance.PlaySFX(SFX.button_back);
        currShownPopup[index].Hide();
    }

    /// <summary>
    /// Always pops the newest entry. With 2 popups listed, one is removed and the dimmer stays on;
    /// with 1, the list empties, the hero image returns and the dimmer turns off.
    /// </summary>
    private void RemoveLastShownPopup()
	{
        int popupCount = currShownPopup.Count;
        if (popupCount > 0)
        {
            currShownPopup.RemoveAt(popupCount - 1);
            if (popupCount == 1)
			{
                EnableMainMenuHeroSelection();
                popUpDimmer.SetActive(false);
            }
        }
    }

	private void EnableMainMenuHeroSelection()
	{
		if (mainMenu.gameObject.activeInHierarchy)
		{
			mainMenu.ShowHeroRawImage();
		}
	}

	private void RemoveDialogPopup()
	{
        dialogDimmer.SetActive(false);
	}

	/// <summary>
	/// Mirrors each subscription made in InitWait; gameOver and countdownHUD were never subscribed,
	/// so they are not unhooked.
	/// </summary>
	private void OnDisable()
	{
		if (isInitialized)
		{
			shopContainer.clickAndroidBack -= RemoveLastShownPopup;
			settingPopup.clickAndroidBack -= RemoveLastShownPopup;
			preparePlay.clickAndroidBack -= RemoveLastShownPopup;
			rateUs.clickAndroidBack -= RemoveLastShownPopup;
            pausePopup.clickAndroidBack -= RemoveLastShownPopup;
			confirmPopup.clickAndroidBack -= RemoveDialogPopup;
			messagePopup.clickAndroidBack -= RemoveDialogPopup;
			reviveUI.clickAndroidBack -= RemoveLastShownPopup;
			redeemPopup.clickAndroidBack -= RemoveLastShownPopup;
		}
	}
}
