/*
 * Settings popup with sound-effect and music toggles. Init sets both toggles from the given flags.
 * Each change handler stores the new value in UserDataManager, applies it to AudioManager, shows
 * or hides the matching off image and sends 1 or 0 to analytics.
 */
using UnityEngine;
using UnityEngine.UI;

public class Setting : PopupBase
{
    public Toggle sfxToggle;
    public Toggle bgmToggle;

    public Image sfxOff;
    public Image bgmOff;
    
    public void Init(bool isSFXEnabled, bool isBGMEnabled)
    {
        sfxToggle.isOn = isSFXEnabled;
        bgmToggle.isOn = isBGMEnabled;
    }



    public void ClickCloseBtn()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_back);
        PlayCloseAnimation();
    }

    public void OnBGMChanged(bool isBGMEnabled)
    {
        // The click is requested before the new value reaches AudioManager.
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_next);

        UserDataManager.Instance.BGMEnabled = isBGMEnabled;
        SingletonMonoBehaviour<AudioManager>.Instance.BGMEnabled = isBGMEnabled;

        // The off image is shown exactly when music is disabled.
        bgmOff.gameObject.SetActive(!isBGMEnabled);


        int flag = isBGMEnabled ? 1 : 0;
        Analytic.Instance.Send(AnalyticType.bgm, flag, string.Empty);
    }

    public void OnSFXChanged(bool isSFXEnabled)
    {
        // As with music, the click is requested before the new SFX setting is applied.
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_next);

        UserDataManager.Instance.SFXEnabled = isSFXEnabled;
        SingletonMonoBehaviour<AudioManager>.Instance.SFXEnabled = isSFXEnabled;

        sfxOff.gameObject.SetActive(!isSFXEnabled);

        int flag = isSFXEnabled ? 1 : 0;
        Analytic.Instance.Send(AnalyticType.sfx, flag, string.Empty);
    }
}
