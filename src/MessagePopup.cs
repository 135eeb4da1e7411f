/*
 * Popup that displays a supplied message and closes with a click sound when OK is pressed.
 */
using TMPro;

public class MessagePopup : PopupBase
{
    public TextMeshProUGUI text;

    public void OnOkClicked()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_next);
        Hide();
    }

    public void Show(string message)
    {
        text.text = message;

        // The inherited parameterless Show runs after the text is set, so the popup opens with the
        // new message.
        Show();
    }
}
