/*
 * Runs one endless-runner session: it spawns the chosen hero prefab, fills the world pool, then
 * drives running, pausing, revive, restart and stop through the integer STATE field and the hero
 * controller. The hero reports pickups, hits and distance back through the GameplayListener
 * methods. Coins, mana, score and distance are counted here and pushed to GameplayUI. Timed boosts
 * (double coin, magnet, start dash, revive blinking) run as coroutines on this object and share
 * the duration fields. Init must run first, because every later call goes through control, gUI and
 * display, which LoadHero and Init set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Gameplay : SingletonMonoBehaviour<Gameplay>, GameplayListener
{
	public const int STATE_NOTHING = 0;
	public const int STATE_RUNNING = 1;
	public const int STATE_GAME_OVER = 2;
	public const int STATE_HIT = 3;

	public Treadmill treadmill;
	public CameraMovement gameCam;
	public GameVFX gameSFX;
	public Canvas uicanvas;
	public Camera rendercam;
	public GameObject fxCamStartDash;
	public float movementSpeed = Config.normalSpeed;

	CatController control;
	GameplayUI gUI;
	private bool initialized = false;
	private int reviveRequired = 1;
	private int startdashRequired = 1;
	Action onGameOver;
	private int score;
	private int coin;
	private int mana, requiredMana;
	public int STATE;
	private bool magnetActive, shieldActive, doubleActive;
	private float totalDistance;
	private float skillDistance;
	private float magnetDuration, doubleDuration;
	private int coinMultiplier = 1;
	private float distanceToChange;
	private float updatedDistanceChange;

	private IHeroDisplay display;
	private bool isSkillActive;
	private float currentSkillDistance;
	private float updatedSkillDistance;

	private Action onShieldFinished;

	public void Init(HeroData selectedHero)
	{
		gameCam.Hiding();
		// The first theme change happens after a random distance in the configured range;
		// AddDistance picks a new one after each change.
		distanceToChange = UnityEngine.Random.Range(Config.minDistanceToChangeTheme, Config.maxDistanceToChangeTheme);
		gUI = UIManager.Instance.GamePlayUI;
		uicanvas = UIManager.Instance.canvas;
		rendercam = GameObject.Find("RenderCamera").GetComponent<Camera>();
		// The hero is loaded before InitializeGameplay because the start sequence calls methods on
		// control.
		LoadHero(selectedHero);
		InitializeGameplay();
	}

	private void LoadHero(HeroData selected)
	{
		// The prefab is found by joining the configured folder path with the hero's name, and it
		// is parented under this object.
		GameObject heroPrefab = Resources.Load<GameObject>(Config.HERO_PREFAB_PATH + selected.name);
		GameObject ins = Instantiate(heroPrefab, transform, false);
		control = ins.GetComponent<CatController>();
		display = ins.GetComponent<IHeroDisplay>();
		// The controller reports collisions, pickups and distance back through this object as its
		// listener.
		control.SetListener(this);
		control.enabled = true;
		control.gameObject.SetActive(true);
		control.SetActiveSkill(selected.skill);
		gameCam.SetHero(control.gameObject);
		gameSFX.SetHero(control.gameObject);
		// The mana needed to fill the skill bar comes from the hero's skill data.
		requiredMana = selected.skill.required_mana;
		gUI.SetSkillIcon(RescMgr.Instance.GetTP1Icons(selected.skill.icon));
	}

	public void ToOverlay()
	{
		uicanvas.renderMode = RenderMode.ScreenSpaceOverlay;
	}

	public void ToWorld()
	{
		uicanvas.renderMode = RenderMode.WorldSpace;
		// In world space the canvas draws through the render camera found in Init.
		uicanvas.worldCamera = rendercam;
	}

	public void OnHeroHitObstacle()
	{
		STATE = STATE_HIT;
		// A skill coroutine waiting in SkillActiveDistance ends on its next check once
		// totalDistance is above 0, so hitting an obstacle cuts an active skill short.
		skillDistance = 0;
		gUI.OnBoostItemFinished();
	}

	internal void StopGame()
	{
		HeroSkills.ResetSpeedEnemy();
		// ResetVariable sets control.GodMode, so it has to run before RemoveHero destroys the
		// controller and sets it to null.
		ResetVariable();
		STATE = STATE_NOTHING;
		control.StopAllCoroutines();
		movementSpeed = Config.normalSpeed;
		fxCamStartDash.SetActive(false);
		RemoveHero();
		treadmill.ClearAllLanes();
		gameObject.SetActive(false);
	}

	public void InitializeGameplay()
    {
        // The pool is built only once; later runs go through Restart and RestartWaitPool.
        if (initialized)
            return;

		ChangeBGM();
		StartCoroutine(InitializeGameplayObjects());
    }

    IEnumerator InitializeGameplayObjects()
    {
        InitializeUI();
        WorldObjectPool.Instance.SwitchBlueprint();

        // The loading screen and banner ad stay up only while the pool coroutine runs; the yield
        // holds the game start until pooling is done.
        UIManager.Instance.LoadingUI.gameObject.SetActive(true);
        PRIRONOR.ThirdParty.ThirdParty.Instance.ShowBannerAds(true);
        yield return StartCoroutine(WorldObjectPool.Instance.InitializePooling());
        PRIRONOR.ThirdParty.ThirdParty.Instance.ShowBannerAds(false);
        ToOverlay();
        gameCam.Showing();
        UIManager.Instance.LoadingUI.gameObject.SetActive(false);

        // Set before the game starts, so a repeated InitializeGameplay call is ignored.
        initialized = true;
        RestartOrStartGame();
    }

    void InitializeUI()
    {
		gUI = UIManager.Instance.GamePlayUI;
		gUI.SetSelectedItem();
		// The skill bar starts at 0 of requiredMana.
		gUI.UpdateSkillReady(0, requiredMana, isSkillActive);
	}

    public void AddMoreLanes()
	{
        // During the tutorial no new lanes are added.
        if (UserDataManager.Instance.IsTutorialFinished)
            treadmill.LoadNextLane();
    }

    public void ResetLanePosition()
	{
		treadmill.ResetWorldPosition();
	}

	public void PauseGame()
	{
		// Time scale 0 freezes time-scaled motion and waits; ResumeGame does not restore it,
		// PauseEnd does.
		Time.timeScale = 0f;
		control.isPlayerInputDisabled = true;
		STATE = STATE_NOTHING;
		AudioManager.Instance.PauseBGM();
	}

	public void ResumeGame()
	{
		// Resuming only shows the countdown and restarts the music; input, time scale and STATE
		// come back in PauseEnd.
		UIManager.Instance.countdownUI.Show();
		AudioManager.Instance.ResumeBGM();
	}

	public void SetMovementSpeed(float newSpeed)
	{
		// The stored speed is what ContinueMovement returns to after FreezeMovement sets the
		// controller to 0.
		movementSpeed = newSpeed;
		control.SetMovementSpeed(movementSpeed);
	}
	
	public void FreezeMovement()
	{
		control.SetMovementSpeed(0f);
	}

	public void ContinueMovement()
	{
		control.SetMovementSpeed(movementSpeed);
	}

	public void SetGameOver()
	{
		// With no listener registered, game over does nothing, and the canvas is left in its
		// current render mode.
		if (onGameOver != null)
		{
			ToOverlay();
			onGameOver.Invoke();
		}
	}

	public void SetGameOverListener(Action onGameOver)
	{
		this.onGameOver = onGameOver;
	}

	/// <summary>
	/// Replaces the hero with a new prefab, then restarts the same way as Restart().
	/// </summary>
	internal void Restart(HeroData newHero)
	{
		gUI.SetSelectedItem();
		gameObject.SetActive(true);
		RemoveHero();
		LoadHero(newHero);
		StartCoroutine(RestartWaitPool());
	}

	public void OnUseRevive()
	{
		// The cost doubles with each revive in a run until it reaches 8: 1, 2, 4, 8, 8.
		// ResetVariable sets it back to 1.
		UserDataManager.Instance.SpendBoostItem(BoostType.Revive, reviveRequired);
		
		if(reviveRequired != 8)
		{
			reviveRequired = reviveRequired * 2;
		}
		
		AchievementManager.Instance.Achieve(AchievementType.UseRevive);
		StartRevive();
	}

	public void StartRevive()
	{
		StartCoroutine(ReviveDelay());

		// If the bar was full when the hero died, the controller is marked skill-ready again.
		if (mana == requiredMana)
		{
			control.SetSkillReady();
		}
	}

	public void PauseEnd()
	{
		// Ends a pause: time runs again, leftover input is cleared, and STATE goes back to
		// running.
		Time.timeScale = 1f;
		UIManager.Instance.PopUpDimmer.SetActive(false);
		control.isPlayerInputDisabled = false;
		control.ResetInput();
		control.SetHeldDownFalse();
		STATE = STATE_RUNNING;
	}

	IEnumerator ReviveDelay()
	{
		yield return new WaitForSeconds(0.2f);
		AudioManager.Instance.PlaySFX(SFX.revive);
		// Setting both timers to 0.2 s makes any running double-coin or magnet coroutine end soon
		// and run its finish step.
		magnetDuration = 0.2f; doubleDuration = 0.2f;

		StopCoroutine("DoubleDuration");
		StopCoroutine("MagnetDuration");
		StopCoroutine("DashingEnd");
		SingletonMonoBehaviour<Gameplay>.Instance.ShieldOff();
		UseShield();
		control.UnableToUseSkill = false;
		magnetActive = false; shieldActive = false; doubleActive = false;
		// The hero can't be hit for 3 s after the revive; Blinking flickers the meshes for as long
		// as GodMode stays on.
		control.GodMode = true;
		control.ResetVerticalPosition();

		STATE = STATE_RUNNING;
		control.anim.SetTrigger("GoRun");
		control.StartRunning();
		StartCoroutine(Blinking());
		yield return new WaitForSeconds(3f);
		control.GodMode = false;
	}

	private void RemoveHero()
	{
		if(control != null)
		{
			Destroy(control.gameObject);
			control = null;
		}
	}

	internal void Restart()
	{
		StartCoroutine(RestartWaitPool());
	}

	IEnumerator RestartWaitPool()
	{
		ChangeBGM();

		// The pool is rebuilt if its lane list is missing or empty; otherwise the existing lanes
		// are reused.
		if (WorldObjectPool.Instance.Lanes == null)
		{
			yield return StartCoroutine(WorldObjectPool.Instance.InitializePooling());
		}
		else if (WorldObjectPool.Instance.Lanes.Count < 1)
		{
			yield return StartCoroutine(WorldObjectPool.Instance.InitializePooling());
		}

		magnetDuration = 0.2f; doubleDuration = 0.2f;

		StopCoroutine("DoubleDuration");
		StopCoroutine("MagnetDuration");
		StopCoroutine("DashingEnd");
		UseShield();

		ResetVariable();
		gameCam.ResetCameraPos();
		// The UI is refreshed after ResetVariable, so it shows the zeroed coin and mana values.
		gUI.UpdateCoin(coin.ToString());
		gUI.UpdateSkillReady(mana, requiredMana, isSkillActive);
		gUI.SkillStartGame();
		magnetActive = false; shieldActive = false; doubleActive = false;
		control.enabled = true;
		control.Restart();
        RestartOrStartGame();
	}

	private void ChangeBGM()
	{
		// The int overload of Random.Range leaves out the upper bound, so num is 0 or 1, and each
		// track has an even chance.
		int num = UnityEngine.Random.Range(0, 2);
		BGM clipType = (num == 0) ? BGM.gameplay : BGM.gameplay2;

		AudioManager.Instance.ChangeBGMClip(clipType);
	}

	private void RestartOrStartGame()
	{
		treadmill.RestartGame();

		// Sends the stored speed to the controller, which may be a newly loaded hero.
		SetMovementSpeed(movementSpeed);

		STATE = STATE_RUNNING;

		control.StartRunning();
		// A start dash is used here when the player owns enough StartDash items.
		StartDash();
		AudioManager.Instance.PlaySFX(SFX.start_run);
		control.isPlayerInputDisabled = false;
	}

	private void ResetVariable()
	{
		// Set to -1 as a base value so it won't be accidentally be 0
		skillDistance = -1; 
		
		score = 0;
		coin = 0;
		mana = 0;
		isSkillActive = false;
		magnetActive = false;
		shieldActive = false;
		totalDistance = 0;
		coinMultiplier = 1;
		reviveRequired = 1;
		control.GodMode = false;
		gUI.SkillStartGame();
	}

	public void SetCoinMultiplier(int multi)
	{
		coinMultiplier = multi;
	}

	public void PickupCoin()
	{
		AudioManager.Instance.PlaySFX(SFX.collect_coin);
		gameSFX.CollectCoin();
		// The multiplier is 2 while double coin or Hugo's skill is active, so each coin then
		// counts twice in the run and in the saved total.
		coin += coinMultiplier;
		gUI.UpdateCoin(coin.ToString());
		UserDataManager.Instance.AddCoin(coinMultiplier);
		UpdateScore();
	}

	public void UpdateScore()
	{
		// Each distance unit scores 10 and each coin 2, rounded down. For example, 12.34 distance
		// and 5 coins give 123.4 + 10 = 133.4, so the score is 133.
		score = Mathf.FloorToInt((totalDistance * 10) + (coin * 2));
		gUI.UpdateScore(score.ToString());
	}

	Gameplay GameplayListener.GetGameplay()
	{
		return this;
	}

	public int GetScore()
	{
		return score;
	}

    public int GetCoin()
    {
        return coin;
    }

    public void PickupMana()
	{
		// The sound plays on every pickup, but mana stops rising at requiredMana.
		AudioManager.Instance.PlaySFX(SFX.collect_orb);

		if (mana < requiredMana)
		{
			gameSFX.CollectMana();
			mana++;

			if (mana == requiredMana)
			{
				control.SetSkillReady();
			}
		}

		gUI.UpdateSkillReady(mana, requiredMana, isSkillActive);
	}

	public void OnSkillUseClicked()
	{
		// Thanks to short-circuiting, the hero's skill delegate only runs when the bar is full and
		// no skill is active. If it returns false, mana is kept.
		if (mana == requiredMana && isSkillActive == false && control.OnActiveSkillActivated())
		{
			isSkillActive = true;
			mana = 0;
			gUI.UpdateSkillReady(mana, requiredMana, isSkillActive);
			control.UnsetSkillReady();
			TutorialManager.Instance.ShowUseBoostItem();

			if (mana == requiredMana)
			{
				gUI.SkillStillReady();
			}

			gUI.SkillReadyFill();
            // The distance used for the UI progress ratio is read from the selected hero saved in
            // user data.
            currentSkillDistance = UserDataManager.Instance.GetSelectedHero().skill.distance;
			updatedSkillDistance = 0;
		}
	}

	public void OnSkillFinished()
	{
		isSkillActive = false;

		// The UI state depends on whether mana refilled while the skill was running.
		if (mana < requiredMana)
		{
			gUI.SkillStartGame();
		}
		else if(mana == requiredMana)
		{
			gUI.SkillStillReady();
		}
	}

	public bool CheckItemStatus()
	{
		return control.UnableToUseSkill;
	}

	public void OnItemUse(BoostType btype, Action onBoostItemFinished)
	{
		// Other boost types, such as Revive and StartDash, are ignored here.
		switch (btype)
		{
			case BoostType.CoinMagnet: OnCoinMagnetUsed(onBoostItemFinished); break;
			case BoostType.DoubleCoin: OnDoubleCoinUsed(onBoostItemFinished); break;
			case BoostType.ShieldBarrier: OnShieldUsed(onBoostItemFinished); break;
		}
	}

	private void OnDoubleCoinUsed(Action onDoubleFinished)
	{
		// Using the item again while it is active only resets the timer to 10 s; no second
		// coroutine starts.
		doubleDuration = 10f;
		if (!doubleActive)
		{
			doubleActive = true;
			gUI.EnableDoubleCoinBar();
			SetCoinMultiplier(2);
			StartCoroutine(DoubleDuration(onDoubleFinished));
			AudioManager.Instance.PlaySFX(SFX.hugoskill_on);
		}
	}

	private void OnCoinMagnetUsed(Action onMagnetFinished)
	{
		magnetDuration = 10f;
		if (!magnetActive)
		{
			magnetActive = true;
			treadmill.ActivateMagnets();
			AchievementManager.Instance.Achieve(AchievementType.UseMagnet);
			AudioManager.Instance.PlaySFX(SFX.collect_magnet);
			gUI.EnableMagnetBar();
			display.ShowMagnet();
			StartCoroutine(MagnetDuration(onMagnetFinished));
		}
	}

	public void OnShieldUsed(Action onShieldFinished)
	{
		AudioManager.Instance.PlaySFX(SFX.activate_shield);
		AchievementManager.Instance.Achieve(AchievementType.UseSheild);
		shieldActive = true;
		gameSFX.ShowShield(true);
		// Replaces any earlier callback. UseShield calls it once when the shield breaks and then
		// clears it.
		this.onShieldFinished = onShieldFinished;
		TutorialManager.Instance.ShowShieldUsed();
	}

	public void ShieldOff()
	{
		shieldActive = false;
	}

	public bool ActivateShield()
	{
		// Unlike OnShieldUsed, this only sets the flag, with no sound or shield visual, and it
		// reports false if a shield is already up.
		if (shieldActive) return false;

		shieldActive = true;
		
		return true;
	}

	public bool IsSliding()
	{
		return control.IsSliding();
	}

	IEnumerator DoubleDuration(Action onDoubleFinished)
	{
		while (doubleDuration > 0)
		{
			doubleDuration -= Time.deltaTime;
			// The bar fills as remaining time divided by the full 10 s, so 4 s left shows 0.4.
			gUI.fillDoubleCoinBar.fillAmount = doubleDuration / 10;
			yield return new WaitForFixedUpdate();
		}
		doubleActive = false;
		gUI.DisableDoubleCoinBar();
		SetCoinMultiplier(1);
		onDoubleFinished();
	}

	IEnumerator MagnetDuration(Action onMagnetFinished)
	{
		while (magnetDuration > 0)
		{
			magnetDuration -= Time.deltaTime;
			gUI.fillMagnetBar.fillAmount = magnetDuration / 10;
			yield return new WaitForFixedUpdate();
		}
		// The magnet timer counts down the same way as DoubleDuration; its callback is checked for
		// null because PickupMagnet and OnItemUse pass one in from outside.
		magnetActive = false;
		gUI.DisableMagnetBar();
		display.HideMagnet();
		if(onMagnetFinished != null)
		{
			onMagnetFinished();
		}
	}

	public bool IsMagnetActive()
	{
		return magnetActive;
	}

	public Vector3 GetCatPosition()
	{
		return control.transform.position;
	}

	public float GetCatControlPosition()
	{
		return control.position;
	}

	public bool IsShielded()
	{
		return shieldActive;
	}

	public bool UseShield()
	{
		// Returns true if a hit was absorbed: the shield visual and flag are cleared, and the
		// stored finish callback runs once.
		if (shieldActive)
		{
			gameSFX.ShowShield(false);
			gameSFX.ShieldEnd();
			shieldActive = false;
			AudioManager.Instance.PlaySFX(SFX.shield_break);

			if(onShieldFinished != null)
			{
				onShieldFinished.Invoke();
				onShieldFinished = null;
			}

			return true;
		}

		return false;
	}

	public GameVFX GetVFX()
	{
		return gameSFX;
	}

	public void AddDistance(float distance)
	{
		totalDistance += distance;

		// Skill progress is the distance covered since activation over the skill's full distance;
		// for example, 15 of 60 gives 0.25.
		if (isSkillActive)
		{
			updatedSkillDistance += distance;
			gUI.SetSkillDistanceEnd(updatedSkillDistance / currentSkillDistance);
        }

		updatedDistanceChange += distance;
		// Distance past the threshold is dropped when the counter goes back to 0. A new random
		// threshold, blueprint and lane theme are then chosen.
		if (updatedDistanceChange > distanceToChange)
		{
			updatedDistanceChange = 0;
			distanceToChange = UnityEngine.Random.Range(Config.minDistanceToChangeTheme, Config.maxDistanceToChangeTheme);
			WorldObjectPool.Instance.SwitchBlueprint();
			treadmill.SetNewTheme(WorldObjectPool.Instance.GetActiveBlueprint());
		}
	}

	public float GetTotalDistance()
	{
		return totalDistance;
	}

	private void StartDash()
	{
		if (UserDataManager.Instance.GetBoostItemAmount(BoostType.StartDash) >= startdashRequired)
		{
			AchievementManager.Instance.Achieve(AchievementType.UseDash);
			UserDataManager.Instance.SpendBoostItem(BoostType.StartDash, startdashRequired);
			// The player keeps the dash only if it is affordable. The item is spent before the
			// dash coroutine starts.
			StartCoroutine(DashingEnd());
		}
	}

	private IEnumerator DashingEnd()
	{
		float dashSpeed = Config.dashSpeed;
		gUI.SkillStartGame();
		SetMovementSpeed(dashSpeed);
		control.GodMode = true;
		StartCoroutine(StartDashVfx());
		yield return new WaitForSeconds(0.2f);
		AudioManager.Instance.PlaySFX(SFX.start_dash);
		yield return new WaitForSeconds(5f);
		// After 0.2 s plus 5 s at full dash speed, the speed drops by 0.1 per physics step until
		// it reaches normal. A speed 2 above normal takes about 20 steps.
		while(dashSpeed > Config.normalSpeed)
		{
			yield return new WaitForFixedUpdate();
			dashSpeed -= 0.1f;
			SetMovementSpeed(dashSpeed);
		}
		AudioManager.Instance.PlaySFX(SFX.end_dash);
		control.GodMode = false;
		SetMovementSpeed(Config.normalSpeed);
	}

	private IEnumerator Blinking()
	{
		yield return new WaitForSeconds(0.2f);
		gameSFX.ShowReviveInv(true);
		// The meshes toggle every 0.2 s until the run stops or GodMode ends. Normal speed is then
		// restored.
		while (STATE == STATE_RUNNING && control.GodMode)
		{
			control.meshes.ShowAllMeshes(true);
			yield return new WaitForSeconds(0.2f);
			control.meshes.ShowAllMeshes(false);
			yield return new WaitForSeconds(0.2f);
		}
		gameSFX.ShowReviveInv(false);
		control.meshes.ShowAllMeshes(true);
		SetMovementSpeed(Config.normalSpeed);
	}

	private IEnumerator StartDashVfx()
	{
		yield return new WaitForSeconds(0.2f);
		fxCamStartDash.SetActive(true);
		while (STATE == STATE_RUNNING && control.GodMode)
		{
			control.meshes.ShowAllMeshes(true);
			// The magnet visual blinks with the meshes, but only while a magnet is active.
			ShowMagnetBlinking();
			yield return new WaitForSeconds(0.2f);
			control.meshes.ShowAllMeshes(false);
			display.HideMagnet();
			yield return new WaitForSeconds(0.2f);
		}
		ShowMagnetBlinking();
		fxCamStartDash.SetActive(false);
		control.meshes.ShowAllMeshes(true);
		SetMovementSpeed(Config.normalSpeed);
	}

	private void ShowMagnetBlinking()
	{
		if (magnetActive)
		{
			display.ShowMagnet();
		}
	}

	public IEnumerator SkillActiveDistance(float distance)
	{
		// The target is an absolute distance: for example, 40 run plus a 60 skill means the wait
		// ends once totalDistance passes 100.
		skillDistance = totalDistance + distance;
		yield return new WaitUntil(() => totalDistance > skillDistance);
	}

	public void PickupShield()
	{
		if (!IsShielded())
		{
			AudioManager.Instance.PlaySFX(SFX.activate_shield);
			// The UI's boost-finished handler runs when this shield breaks.
			OnShieldUsed(gUI.OnBoostItemFinished);
		}
	}

	public void PickupMagnet()
	{
		OnCoinMagnetUsed(gUI.OnBoostItemFinished);
	}

	public void RemoveMana()
	{
		mana = 0;
		control.UnsetSkillReady();
		gUI.UpdateSkillReady(mana, requiredMana, isSkillActive);
	}

    public int GetReviveRequired()
    {
        return reviveRequired;
    }

	public void ForceOliverSkillTutorial()
	{
		control.anim.Play("ClipJumpRoll");
	}

	public void DisableController()
	{
		control.isPlayerInputDisabled = true;
	}

	public void EnableController()
	{
		control.isPlayerInputDisabled = false;
	}

	public void tutorialToLeft()
	{
		control.InputMoveLeft();
	}

	public void tutorialToRight()
	{
		control.InputMoveRight();
	}

	public void tutorialToJump()
	{
		control.InputJump();
	}

	public void tutorialToSlide()
	{
		control.InputSlide();
	}
}
