/*
 * Survives scene loads and forwards string parameters to ThirdParty: two codes set interstitial
 * readiness, other codes are ignored, and the mod flag is true only for "t".
 */
using MT.ThirdParty;
using UnityEngine;

public class ThirdPartyCallback : MonoBehaviour {
	void Awake()
	{
		DontDestroyOnLoad(this.gameObject);
	}

	void OnInterstitial(string param)
	{
		switch(param)
		{
			case "l":
			ThirdParty.Instance.SetAdmobInterstitialReadiness(true);
			break;
			case "fl":
			ThirdParty.Instance.SetAdmobInterstitialReadiness(false);
			break;
			case "o":
			break;
			case "al":
			break;
			case "ac":
			break;
		}
	}

	void OnModApk(string param)
	{
		ThirdParty.Instance.SetModAPKStat(param == "t");
	}
}
