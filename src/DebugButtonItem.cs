/*
 * Sets a debug button's label and adds a click listener; each SetBtn call adds another listener
 * and keeps the earlier ones.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugButtonItem : MonoBehaviour {
    public Button btn;
    public Text text;
    public RectTransform rectTransform;

    public void SetBtn(string label, UnityEngine.Events.UnityAction callback)
    {
        text.text = label;
        btn.onClick.AddListener(callback);
    }
}
