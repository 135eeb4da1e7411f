// Stand-in for the publisher's native SDK (MT.ThirdParty): ads, the achievements screen and the
// contact e-mail. Rewarded ads are always ready and always reward; banners and interstitials are
// printed. Like the native plugin, it reports each interstitial load to the scene object
// "ThirdPartyCallback" through SendMessage("OnInterstitial", "l").
using System;
using UnityEngine;

namespace MT.ThirdParty
{
    public class ThirdParty
    {
        const string callbackObject = "ThirdPartyCallback";
        const string contactMail = "mailto:support@example.com?subject=Feedback";

        static ThirdParty instance;
        public static ThirdParty Instance => instance ?? (instance = new ThirdParty());

        bool interstitialReady;
        bool bannerShown;

        public bool IsModApk { get; private set; }

        public bool IsRewardedAdsReady => true;

        public void ShowRewardedAds(Action<bool> onFinished)
        {
            Console.WriteLine("[Ads] rewarded ad played");
            onFinished?.Invoke(true);
        }

        public void ShowBannerAds(bool show)
        {
            if (show == bannerShown)
                return;
            bannerShown = show;
            Console.WriteLine(show ? "[Ads] banner shown" : "[Ads] banner hidden");
        }

        /// <summary>Shows the loaded interstitial if there is one, then loads the next.</summary>
        public void ShowInterstitialAdsDelayed()
        {
            if (interstitialReady)
            {
                interstitialReady = false;
                Console.WriteLine("[Ads] interstitial shown");
            }
            else
            {
                Console.WriteLine("[Ads] interstitial not ready");
            }
            LoadInterstitial();
        }

        /// <summary>Loading always succeeds here; the game learns of it through its callback object.</summary>
        void LoadInterstitial()
        {
            Console.WriteLine("[Ads] interstitial loaded");
            GameObject.Find(callbackObject)?.SendMessage("OnInterstitial", "l");
        }

        public void SetAdmobInterstitialReadiness(bool ready)
        {
            interstitialReady = ready;
            Console.WriteLine("[Ads] interstitial ready: " + ready);
        }

        public void SetModAPKStat(bool isModApk)
        {
            IsModApk = isModApk;
            Console.WriteLine("[Ads] mod APK: " + isModApk);
        }

        public void OpenAchievement()
        {
            Social.ShowAchievementsUI();
        }

        public void SendEmail()
        {
            Application.OpenURL(contactMail);
        }
    }
}
