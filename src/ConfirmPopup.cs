using System;
using TMPro;

/// <summary>
/// Yes/no dialog. Either button hides it before running its callback, so a callback may open the
/// next confirm dialog, which then stays open.
/// </summary>
public class ConfirmPopup : PopupBase
{
    public TextMeshProUGUI text;
    Action onOK;
    Action onCancel;

    public void Show(string message, Action onOKClicked, Action onCancelClicked)
    {
        text.text = message;
        onOK = onOKClicked;
        onCancel = onCancelClicked;

        Show();
    }

    public void OnOkClicked()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_next);
        Close(onOK);
    }

    public void OnCancelClicked()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_back);
        Close(onCancel);
    }

    void Close(Action callback)
    {
        Hide();
        if (callback != null)
        {
            callback();
        }
    }
}
