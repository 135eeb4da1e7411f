/*
 * Starts the app after the first frame ends. It asks DataManager to initialize, and only in its
 * callback starts Init. Init brings up the third-party, analytics, purchase, user-data, audio and
 * game managers, and loads the tutorial if the user has not finished it.
 */
using UnityEngine;
using System.Collections;
using PRIRONOR.ThirdParty;

public class Initializer : MonoBehaviour
{
	bool bannerToggle;
	// Use this for initialization
	IEnumerator Start()
	{
		yield return new WaitForEndOfFrame();

		// The lines after this call run at once, without waiting for DataManager.
		DataManager.Instance.Init(() => {
			StartCoroutine(Init());
		});

		Input.multiTouchEnabled = false;

		AppsFlyer.setAppID("YOUR_APPSFLYER_APP_ID");
		AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY");

		UnityEngine.Analytics.Analytics.deviceStatsEnabled = true;
		UnityEngine.Analytics.Analytics.enabled = true;
	}

	IEnumerator Init()
	{
		//initialize
		ThirdParty.Instance.Init();
		Analytic.Instance.Init();
		IAPHandler.Instance.Init();
		yield return new WaitForEndOfFrame();
		UserDataManager.Instance.Init();

		// These flags are read after UserDataManager.Init so that they hold its loaded values.
		bool isSFXEnabled = UserDataManager.Instance.SFXEnabled;
		bool isBGMEnabled = UserDataManager.Instance.BGMEnabled;
		AudioManager.Instance.Init(isSFXEnabled, isBGMEnabled);
		// OnUICreated is passed as the callback, so Google sign-in is offered only once
		// GameManager calls it.
		GameManager.Instance.Init(isSFXEnabled, isBGMEnabled, OnUICreated);

		AudioManager.Instance.ChangeBGMClip(BGM.startscreen);

		//Load Tutorial if not done yet.
		if(!UserDataManager.Instance.IsTutorialFinished)
		{
			ResourceRequest req = Resources.LoadAsync("Prefabs/Tutorial/TutorialPrefab");
			yield return req;
			GameObject go = req.asset as GameObject;
			Vector3 pos = new Vector3(100.8204f, 327.6281f, 0);
			go = Instantiate(go, pos, Quaternion.identity);
			TutorialManager.Instance.SetTutorialPrefab(go.GetComponent<TutorialPrefab>());
		}
	}

	void OnUICreated()
	{
		ThirdParty.Instance.OfferGoogleSignIn();
	}
}
