/*
 * Rate prompt that opens the store page on OK, grants five ShieldBarrier boosts and swaps the
 * prompt for the gift panel. It then asks UIManager to disable rating, which hides the menu's rate
 * button. Start resets the message and its font size and hooks OnButtonClose to the Android back
 * event, which hides the gift panel again.
 */
using TMPro;
using UnityEngine;

public class RateUs : PopupBase
{
    public GameObject rateUsPanel;
    public GameObject giftPanel;

    public TextMeshProUGUI rewardMessage;
    public GameObject giftImage;

    private string rateUrl = "https://play.google.com/store/apps/details?id=YOUR_APP_ID";
    private string rateMsg = "Please rate our game and get a special gift";

    void Start()
    {
        rewardMessage.text = rateMsg;
        rewardMessage.fontSize = 26;
        giftImage.SetActive(true);
        clickAndroidBack += OnButtonClose;
    }
    public void ClickCloseBtn()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_back);
        PlayCloseAnimation();
    }

    public void ClickOk()
    {
        Application.OpenURL(rateUrl);
        // The reward is added as soon as the page is opened, before the gift panel is shown.
        UserDataManager.Instance.AddBoostItem(BoostType.ShieldBarrier, 5);

        giftPanel.SetActive(true);
        rateUsPanel.SetActive(false);

        SingletonMonoBehaviour<UIManager>.Instance.DisableRate();
    }

    private void OnButtonClose()
    {
        giftPanel.SetActive(false);
    }
}
