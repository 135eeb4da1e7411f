/*
 * Main menu panel for browsing heroes, equipping or buying them, and opening the other popups.
 * currentSelectedHero indexes Config.heroes_id and is shared by the arrow buttons, the
 * equip/unlock button and ShowCurrentlySelectedHero. ShowCurrentlySelectedHero rewrites the labels
 * and asks HeroSelection to show the matching model. Show first aligns that index with the saved
 * equipped hero. The hero preview is hidden after a delay by a coroutine that ShowHeroRawImage can
 * cancel.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : PanelBase
{
    /// <summary>
    /// Position in Config.heroes_id of the hero being viewed, which need not be the equipped one.
    /// </summary>
    private int currentSelectedHero;

    public Text heroName;

    public TextMeshProUGUI heroSkillName;

    public TextMeshProUGUI heroSkillDesc;

    public Text unlockLabel;

    public Image heroSkillIcon;

    public RawImage heroRawImage;

    public SwipeRotate swipeRotate;

    public Image coinUnlock;

    public Image unlockOrEquipImg;

    public Sprite sprEquiped;

    public Sprite sprUnlock;

    public GameObject watchAd;

    public GameObject rateBtn;

    private void Start()
    {
        // Swipes rotate the HeroSelection object, the parent of every hero model, so whichever
        // hero is visible turns with it.
        swipeRotate.SetTransformForRotate(SingletonMonoBehaviour<HeroSelection>.Instance.gameObject.transform);
        // A stored 1, written by DisableRate, keeps the rate button hidden on later launches.
        if (PlayerPrefs.GetInt(Config.rateKey, 0) == 1)
        {
            rateBtn.SetActive(false);
        }
    }

    public void ClickPlay()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_next);
        SingletonMonoBehaviour<UIManager>.Instance.ShowPopup(Popup.PreparePlay, ShopState.None);
    }

    public void ClickSetting()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_next);
        SingletonMonoBehaviour<UIManager>.Instance.ShowPopup(Popup.Setting, ShopState.None);
    }

    public void ClickRateUs()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_next);
        SingletonMonoBehaviour<UIManager>.Instance.ShowPopup(Popup.RateUs, ShopState.None);
    }

    public void ClickRedeem()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_next);
        SingletonMonoBehaviour<UIManager>.Instance.ShowPopup(Popup.Redeem, ShopState.None);
    }

    public void ClickWatch()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_next);
        // The loading overlay stays up until the ad callback runs. The watch button is hidden, so
        // it cannot be pressed again while this request is pending.
        SingletonMonoBehaviour<UIManager>.Instance.LoadingUI.gameObject.SetActive(true);
        watchAd.SetActive(false);
        MT.ThirdParty.ThirdParty.Instance.ShowRewardedAds(delegate (bool isSuccess)
        {
            if (isSuccess)
            {
                // On success the coins are added, the coin display is refreshed and the reward
                // amount is sent to analytics.
                SingletonMonoBehaviour<UIManager>.Instance.CreateMessagePopup("You got " + Config.adsRewardCoin + " Coins");
                UserDataManager.Instance.AddCoin(Config.adsRewardCoin);
                SingletonMonoBehaviour<UIManager>.Instance.GetCoinContainer().UpdateCoin();
                Analytic.Instance.Send(AnalyticType.free_coin, Config.adsRewardCoin, string.Empty);
            }
            else
            {
                SingletonMonoBehaviour<UIManager>.Instance.CreateMessagePopup("Failed to get Reward");
            }
            // Runs on both outcomes, so the overlay closes and the watch button returns only if
            // another ad is already reported ready.
            SingletonMonoBehaviour<UIManager>.Instance.LoadingUI.gameObject.SetActive(false);
            CheckAdsAvailability();
        });
    }

    public void ClikcShop()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_next);
        SingletonMonoBehaviour<UIManager>.Instance.ShowPopup(Popup.ShopContainer, ShopState.None);
    }

    public void CheckAdsAvailability()
    {
        // This only turns the button on; ClickWatch is what hides it.
        if (MT.ThirdParty.ThirdParty.Instance.IsRewardedAdsReady)
        {
            watchAd.SetActive(true);
        }
    }

    public void ShowCurrentlySelectedHero()
    {
        HeroData data = SingletonMonoBehaviour<DataManager>.Instance.GetData(Config.heroes_id[currentSelectedHero]);

        heroName.text = data.name;
        heroSkillDesc.text = data.skill.info;
        heroSkillName.text = data.skill.name;
        heroSkillIcon.sprite = SingletonMonoBehaviour<RescMgr>.Instance.GetTP1Icons(data.skill.icon);

        // Three states: the equipped hero shows EQUIPPED, an owned hero shows EQUIP, and a locked
        // hero shows its unlock price with the coin icon.
        if (data.id == UserDataManager.Instance.GetSelectedHero().id)
        {
            unlockLabel.text = CopyText.EQUIPPED;
            unlockOrEquipImg.sprite = sprEquiped;
            coinUnlock.gameObject.SetActive(false);
        }
        else if (IsHeroUnlocked())
        {
            unlockLabel.text = CopyText.EQUIP;
            unlockOrEquipImg.sprite = sprUnlock;
            coinUnlock.gameObject.SetActive(false);
        }
        else
        {
            unlockLabel.text = data.unlock_price.ToString();
            // The coin icon and unlock sprite are only set when the icon is not already active in
            // the hierarchy.
            if (!coinUnlock.gameObject.activeInHierarchy)
            {
                coinUnlock.gameObject.SetActive(true);
                unlockOrEquipImg.sprite = sprUnlock;
            }
        }

        SingletonMonoBehaviour<HeroSelection>.Instance.ShowHero(currentSelectedHero);
    }

    public void OnSelectHeroRightClicked()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_next);
        // Wraps forward; with 4 heroes, index 3 becomes (3 + 1) % 4 = 0.
        currentSelectedHero = (currentSelectedHero + 1) % SingletonMonoBehaviour<HeroSelection>.Instance.GetTotalHeroes();
        ShowCurrentlySelectedHero();
    }

    public void OnSelectHeroLeftClicked()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_next);
        // Wraps backward; with 4 heroes, index 0 becomes 4 - 1 = 3.
        currentSelectedHero = currentSelectedHero == 0 ? SingletonMonoBehaviour<HeroSelection>.Instance.GetTotalHeroes() - 1 : currentSelectedHero - 1;
        ShowCurrentlySelectedHero();
    }

    public void ClickAchievement()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_next);
        MT.ThirdParty.ThirdParty.Instance.OpenAchievement();
    }

    public void ClickContactUs()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_next);
        MT.ThirdParty.ThirdParty.Instance.SendEmail();
    }

    public void ClickEquipOrUnlock()
    {
        // An owned hero is equipped only while the label reads EQUIP, so pressing on the already
        // equipped hero does nothing. A locked hero opens the purchase confirmation instead.
        if (IsHeroUnlocked())
        {
            if (unlockLabel.text == CopyText.EQUIP)
            {
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_next);
                UserDataManager.Instance.SetSelectedHero(Config.heroes_id[currentSelectedHero]);
                unlockLabel.text = CopyText.EQUIPPED;
                unlockOrEquipImg.sprite = sprEquiped;
                coinUnlock.gameObject.SetActive(false);
            }
        }
        else
        {
            ShowConfirmationDialog(currentSelectedHero);
        }
    }

    private void ShowConfirmationDialog(int index)
    {
        HeroData data = SingletonMonoBehaviour<DataManager>.Instance.GetData(Config.heroes_id[currentSelectedHero]);

        // UNLOCK_HERO receives the hero name and unlock price as its two format arguments.
        string message = string.Format(CopyText.UNLOCK_HERO, data.name, data.unlock_price);

        SingletonMonoBehaviour<UIManager>.Instance.CreateConfirmPopUp(message,
            delegate
            {
                OnConfirmDialogOk(index);
            }, null);
    }

    private void OnConfirmDialogOk(int index)
    {
        // A false result from UnlockHero leads to an offer to open the shop on its coin tab. After
        // a successful unlock the label only switches to EQUIP, and the hero is equipped on the
        // next press.
        if (!UserDataManager.Instance.UnlockHero(Config.heroes_id[index]))
        {
            SingletonMonoBehaviour<UIManager>.Instance.CreateConfirmPopUp(CopyText.NOT_ENOUGH_COIN_GO_SHOP,
                () => { SingletonMonoBehaviour<UIManager>.Instance.ShowPopup(Popup.ShopContainer, ShopState.Coin); }, null);
        }
        else
        {
            unlockLabel.text = CopyText.EQUIP;
            SingletonMonoBehaviour<UIManager>.Instance.GetCoinContainer().UpdateCoin();
            coinUnlock.gameObject.SetActive(false);
        }
    }

    private bool IsHeroUnlocked()
    {
        return UserDataManager.Instance.LoadHeroesUnlockStat()[Config.heroes_id[currentSelectedHero]];
    }

    /// <summary>
    /// The models are hidden at once, but the raw image that displays them goes off only after half
    /// a second. A second call during that wait does not restart the timer.
    /// </summary>
    public void HideHeroRawImage()
    {
        SingletonMonoBehaviour<HeroSelection>.Instance.HideAllHeroes();
        if (!isHidingHero)
        {
            hidingHero = StartCoroutine(StartHideHero());
        }
    }

    /// <summary>
    /// Prevents two hide coroutines at once and tells ShowHeroRawImage whether there is one to
    /// stop.
    /// </summary>
    bool isHidingHero = false;
    Coroutine hidingHero;
    private IEnumerator StartHideHero()
    {
        isHidingHero = true;
        yield return new WaitForSeconds(0.5f);
        heroRawImage.gameObject.SetActive(false);
        isHidingHero = false;
    }

    public void ShowHeroRawImage()
    {
        // A hide still pending would turn the image off again.
        if (isHidingHero)
        {
            StopCoroutine(hidingHero);
            isHidingHero = false;
        }
        ShowCurrentlySelectedHero();
        heroRawImage.gameObject.SetActive(true);

        // May bring back the watch button if an ad became ready while the menu was away.
        CheckAdsAvailability();
    }

    public void DisableRate()
    {
        rateBtn.SetActive(false);
        PlayerPrefs.SetInt(Config.rateKey, 1);
    }

    public override void Hide()
    {
        // Hiding the panel also turns off every hero model and the secondary camera.
        base.Hide();
        SingletonMonoBehaviour<HeroSelection>.Instance.HideAllHeroes();
    }

    public override void Show()
    {
        HeroData hd = UserDataManager.Instance.GetSelectedHero();
        // Finds the equipped hero's position in the id list; if it is not found, the previous
        // index is kept.
        for (int i = 0; i < Config.heroes_id.Length; i++)
        {
            if (Config.heroes_id[i] == hd.id)
            {
                currentSelectedHero = i;
                break;
            }
        }

        base.Show();
        ShowCurrentlySelectedHero();
    }
}
