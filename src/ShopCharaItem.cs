/*
 * One character row. The parent sets availability first, then SetData shows either the unlock
 * price or an Unlocked label. Clicks report the row's sibling index, but only while the character
 * can still be bought.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ShopCharaItem : MonoBehaviour, IPointerClickHandler {
    private IOnShopCharaClick listener;
    public Text characterName;
    public Text characterPrice;
    public Image image;
    private bool canBuy;

    public void SetOnClickListener(IOnShopCharaClick listener) {
        this.listener = listener;
    }

    /// <summary>
    /// The flag is inverted: true (unlocked) makes the row not buyable. It must be set before
    /// SetData, which reads canBuy.
    /// </summary>
    public void SetCharacterAvailable(bool unlocked) {
        canBuy = !unlocked;
    }

    public void SetData(string id) {
        characterName.text = DataManager.Instance.GetData(id).name;
        if (canBuy) {
            characterPrice.text = DataManager.Instance.GetData(id).unlock_price.ToString();
        } else {
            characterPrice.text = "Unlocked";
        }
    }

    #region IPointerClickHandler implementation
    public void OnPointerClick(PointerEventData eventData) {
        if (listener != null && canBuy) {
            // The sibling index serves as the character index, so rows must stay in the same order
            // as the parent's id list.
            listener.OnItemClicked(transform.GetSiblingIndex());
        }
    }
    #endregion
}
