using UnityEngine;

namespace PRIRONOR.ThirdParty
{
	/// <summary>
	/// The game's gateway to its outside services: Google sign-in, and the ads-disabled flag that a
	/// purchase sets for good and that keeps the publisher SDK's banner hidden.
	/// </summary>
	public sealed class ThirdParty
	{
		private static readonly ThirdParty instance = new ThirdParty();
		private const string adsDisabledKey = "noAds";

		private bool isAdsDisabled;

		private ThirdParty() { }

		public static ThirdParty Instance
		{
			get
			{
				return instance;
			}
		}

		public bool IsAdsDisabled
		{
			get
			{
				return isAdsDisabled;
			}
		}

		public void Init()
		{
			isAdsDisabled = PlayerPrefs.GetInt(adsDisabledKey, 0) == 1;
		}

		public void OfferGoogleSignIn()
		{
			if (!Social.localUser.authenticated)
			{
				Social.localUser.Authenticate(success =>
				{
					if (!success)
					{
						Debug.LogWarning("Google sign-in failed");
					}
				});
			}
		}

		public void DisableAds()
		{
			isAdsDisabled = true;
			PlayerPrefs.SetInt(adsDisabledKey, 1);
			PlayerPrefs.Save();
			ShowBannerAds(false);
		}

		public void ShowBannerAds(bool show)
		{
			MT.ThirdParty.ThirdParty.Instance.ShowBannerAds(show && !isAdsDisabled);
		}
	}
}
