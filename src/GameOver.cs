/*
 * Runs the game-over popup: Show fills in and saves the score, offers a rewarded-ad revive only
 * when an ad is ready, and shows a banner that Hide removes again. Its buttons restart the run,
 * return to the main menu, or hide the popup while a rewarded ad plays.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOver : PopupBase
{
    public Text coinText;
    public Text scoreText;
    public Image coinimg;

    public GameObject rewardedAds;

    static System.Action<bool> fy;

    public void ClickPlayAgain()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_next);
        SingletonMonoBehaviour<UIManager>.Instance.PopUpDimmer.SetActive(false);
        GameManager.Instance.Restart();
        Hide();
    }

    public void ClickGoToMainMenu()
    {
        GameManager.Instance.ToMainMenu();
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_next);
        SingletonMonoBehaviour<AudioManager>.Instance.ChangeBGMClip(BGM.startscreen);
        GameplayManager.Instance.StopGame();
    }

    /// <summary>
    /// The popup hides and loading shows before the ad starts; the callback always clears loading,
    /// then revives on success, or shows the popup again with a message on failure.
    /// </summary>
    public void ClickWatchAds()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_next);
        // The revive button stays hidden while the ad runs; Show sets it again from ad readiness.
        rewardedAds.SetActive(false);
        SingletonMonoBehaviour<UIManager>.Instance.LoadingUI.gameObject.SetActive(true);
        SingletonMonoBehaviour<UIManager>.Instance.PopUpDimmer.SetActive(false);
        Hide();

        MT.ThirdParty.ThirdParty.Instance.ShowRewardedAds(delegate (bool isSuccess)
        {
            SingletonMonoBehaviour<UIManager>.Instance.LoadingUI.gameObject.SetActive(false);

            if (isSuccess)
            {
                GameplayManager.Instance.GetGameplay().StartRevive();
            }               
            else
            {
                // The failure path reopens the popup with the texts still in its labels, so the
                // same score is parsed and saved again.
                Show(scoreText.text, coinText.text);
                SingletonMonoBehaviour<UIManager>.Instance.CreateMessagePopup("Failed to revive");
            }               
        });
    }

    public void Show(string score, string coin)
    {
        rewardedAds.SetActive(MT.ThirdParty.ThirdParty.Instance.IsRewardedAdsReady);
        SingletonMonoBehaviour<UIManager>.Instance.PopUpDimmer.SetActive(true);
        SetScoreAndCoin(score, coin);
        MT.ThirdParty.ThirdParty.Instance.ShowBannerAds(true);
        Show();
    }

    /// <summary>
    /// new hides PopupBase.Hide instead of overriding it, so only calls made through a GameOver
    /// reference also remove the banner.
    /// </summary>
    public new void Hide()
    {
        MT.ThirdParty.ThirdParty.Instance.ShowBannerAds(false);
        base.Hide();
    }

    void SetScoreAndCoin(string score, string coin)
    {
        coinText.text = coin;
        scoreText.text = score;
        // The score must be plain integer text; int.Parse throws on anything else, such as 12a.
        UserDataManager.Instance.SetScore(int.Parse(score));
    }
}
