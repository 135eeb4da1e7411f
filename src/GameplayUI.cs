/*
 * Drives the in-run HUD. Gameplay pushes coin and score text, mana and skill-fill progress into
 * it, while its buttons forward pause, skill and boost-item taps back to the gameplay.
 * SetSelectedItem loads the chosen boost type, count and icon, and must run before boost taps can
 * use anything. SetSkillIcon reads the selected hero and decides whether skill-fill updates apply.
 * The skill button alternates between a ready state and a used state that share one fill image,
 * and skillFilled keeps the ready state from replaying.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameplayUI : PanelBase
{
    public TextMeshProUGUI coinAcquired;
    public Animator coinValAnim;

    public TextMeshProUGUI scoreAcquired;

    public bool skillStatus;
    public TextMeshProUGUI skillReady;
    public TextMeshProUGUI itemAmount;

    public Animator anim;
    public Image itemIcon;
    public Image skillIcon;

    private HeroData hd;
    private bool isSkillWithDuration;
    /// <summary>
    /// Keeps Pause from running twice; only the pause popup's clickAndroidBack event clears it.
    /// </summary>
    private bool isPaused;
    private PopupBase pausePopup;
    /// <summary>
    /// Makes OnPausePopupHide subscribe once, however many times the game pauses.
    /// </summary>
    private bool isPopupPauseInitiated;

    public Image skillIconFill;
    public bool skillFilled;

    private bool isBoostActive;
    private BoostType selectedBoostType;
    private int selectedBoostAmount;

    /// <summary>
    /// Icon sprites keyed by icon name, so each icon is fetched from RescMgr once per HUD.
    /// </summary>
    Dictionary<string, Sprite> loadedSprites = new Dictionary<string, Sprite>();

    public GameObject magnetBar;
    public Image fillMagnetBar;

    public GameObject DoubleCoinBar;
    public Image fillDoubleCoinBar;

    public void GameOver()
    {
        GameplayManager.Instance.RestartGame();
    }

    public void ClickPause()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_next);
        Pause();
    }

    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Escape only pauses when no revive or game-over popup is up, time is at normal scale
            // and the tutorial is finished, so a tutorial step frozen at scale 0 is never paused
            // over.
            if (!SingletonMonoBehaviour<UIManager>.Instance.isReviveVisible &&
                !SingletonMonoBehaviour<UIManager>.Instance.isGameOverVisible &&
                Time.timeScale == 1 &&
                UserDataManager.Instance.IsTutorialFinished)
                Pause();
        }
    }

    private void Pause()
    {
        if (!isPaused)
        {
            isPaused = true;
            if(pausePopup == null)
                pausePopup = SingletonMonoBehaviour<UIManager>.Instance.GetPopup(Popup.Pause);

            if (!isPopupPauseInitiated)
            {
                isPopupPauseInitiated = true;
                pausePopup.clickAndroidBack += OnPausePopupHide;
            }

            pausePopup.Show();
            SingletonMonoBehaviour<UIManager>.Instance.PopUpDimmer.SetActive(true);
            GameplayManager.Instance.GetGameplay().PauseGame();
        }
    }

    private void OnPausePopupHide()
    {
        isPaused = false;
    }

    public void UpdateCoin(string coin)
    {
        coinAcquired.text = coin;
        coinValAnim.Play("CoinVal");
    }

    public void UpdateSkillReady(int mana, int requiredMana, bool isSkillActive)
    {
        skillReady.text = mana.ToString();
        // Lights the skill only when mana equals requiredMana exactly, no skill is running and it
        // is not lit yet; with requiredMana 10, the update reporting 10 lights it once.
        if(mana == requiredMana && !isSkillActive && !skillFilled)
        {
            skillFilled = true;
            EnableSkillUI();
            
        }
    }

    public void SkillUsed()
    {
        DisableSkillUI();
    }

    public void SkillStartGame()
    {
        DisableSkillUI();
    }

    public void SkillStillReady()
    {
        EnableSkillUI();
    }

    public void UpdateScore(string score)
    {
        scoreAcquired.text = score;
    }

    public void OnSkillClicked()
    {
        GameplayManager.Instance.GetGameplay().OnSkillUseClicked();
    }

    public void EnableMagnetBar()
    {
        magnetBar.SetActive(true);
        fillMagnetBar.fillAmount = 1;
    }
    public void DisableMagnetBar()
    {
        magnetBar.SetActive(false);
        fillMagnetBar.fillAmount = 1;
    }

    public void EnableDoubleCoinBar()
    {
        DoubleCoinBar.SetActive(true);
        fillDoubleCoinBar.fillAmount = 1;
    }
    public void DisableDoubleCoinBar()
    {
        DoubleCoinBar.SetActive(false);
        fillDoubleCoinBar.fillAmount = 1;
    }

    public void OnBoostItemClicked()
    {
        skillStatus = GameplayManager.Instance.GetGameplay().CheckItemStatus();
        // A boost is used only when items are left, no boost is running and the item status check
        // is false; the local count and the stored count each drop by one.
        if (selectedBoostAmount > 0 && isBoostActive == false && !skillStatus)
        {
            isBoostActive = true;
            GameplayManager.Instance.GetGameplay().OnItemUse(selectedBoostType, OnBoostItemFinished);
            selectedBoostAmount--;
            itemAmount.text = selectedBoostAmount.ToString();
            UserDataManager.Instance.SpendBoostItem(selectedBoostType, 1);
        }
    }

    public void SetSelectedItem()
    {
        selectedBoostType = UserDataManager.Instance.GetSelectedItem();
        selectedBoostAmount = UserDataManager.Instance.GetBoostItemAmount(selectedBoostType);

        BoostData[] bdArray = SingletonMonoBehaviour<DataManager>.Instance.LoadAllBoostData();
        BoostData targetData = null;
        for (int i = 0; i < bdArray.Length; i++)
        {
            // The first entry of the selected type wins; if none matches, targetData stays null
            // and the packs check below throws.
            if(bdArray[i].boost_type == selectedBoostType)
            {
                targetData = bdArray[i];
                break;
            }
        }

        itemAmount.text = selectedBoostAmount.ToString();

        // Only the first pack's icon is shown for the item.
        if (targetData.packs != null)
        {
            if (!loadedSprites.ContainsKey(targetData.packs[0].icon))
            {
                loadedSprites.Add(targetData.packs[0].icon, SingletonMonoBehaviour<RescMgr>.Instance.GetTP4Icons(targetData.packs[0].icon));    
            }
            itemIcon.sprite = loadedSprites[targetData.packs[0].icon];

        }
       
    }

    public void SetSkillDistanceEnd(float fillAmount)
    {
        // Ignored for heroes without a duration skill, so their fill image stays as the skill
        // state last set it.
        if (isSkillWithDuration)
        skillIconFill.fillAmount = fillAmount;
    }

    public void SetSkillIcon(Sprite spr)
    {
        skillIcon.sprite = spr;

        hd = UserDataManager.Instance.GetSelectedHero();

        // Heroes hana and bob get no duration fill; every other hero does.
        isSkillWithDuration = hd.id != "hana" && hd.id != "bob";
    }

    public void SkillReadyFill()
    {
        skillFilled = true;
    }

    public void OnBoostItemFinished()
    {
        isBoostActive = false;
    }

    /// <summary>
    /// Hides both boost bars and clears the running-boost flag; counts, fills and skill state are
    /// left as they are.
    /// </summary>
    public void Reset()
    {
        magnetBar.SetActive(false);
        DoubleCoinBar.SetActive(false);
        OnBoostItemFinished();
    }

    void PlayBoostItemSFX(BoostType bType)
    {
       
    }

    

    float distanceNow;
    float distanceTarget;
    float distanceSkill;

    /// <summary>
    /// Both skill states zero the fill and copy the skill icon into it; they differ only in the
    /// flag and the animation played.
    /// </summary>
    private void DisableSkillUI()
    {
        skillFilled = false;
        anim.Play("skillUsed");
        skillIconFill.fillAmount = 0;
        skillIconFill.sprite = skillIcon.sprite;
        
    }

    private void EnableSkillUI()
    {
        skillFilled = true;
        anim.Play("skillCDEnd");
        skillIconFill.sprite = skillIcon.sprite;
        skillIconFill.fillAmount = 0;
    }

    
}
