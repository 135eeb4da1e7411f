/*
 * A coin pack row. SetData stores the store product and shows its title, price and coin amount.
 * SetPrice later replaces only the price text. Clicks hand the stored product to the listener.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ShopCoinItem : MonoBehaviour, IPointerClickHandler {
    public Image image;
    public Text packName;
    public Text price;
    public Text coinVal;
    IOnShopCoinClick listener;
    IAPItem data;

    /// <summary>
    /// Reads through data, so it works only after SetData.
    /// </summary>
    public string productId { get { return data.productId; } }

    public void SetOnClickListener(IOnShopCoinClick listen) {
        listener = listen;
    }

    #region IPointerClickHandler implementation
    public void OnPointerClick(PointerEventData eventData) {
        if (listener != null) {
            listener.OnItemClicked(data);
        }
    }
    #endregion

    public void SetData(IAPItem data, Sprite spr) {
        this.data = data;
        packName.text = data.productTitle;
        price.text = data.price;
        // Stops at the first Coin reward. If there is none, coinVal keeps its previous text.
        for (int i = 0; i < data.rewards.Length; i++) {
            if (data.rewards[i].iapRewardType == IAPRewardType.Coin) {
                coinVal.text = data.rewards[i].amount.ToString();
                break;
            }
        }
        image.sprite = spr;        
    }

    public void SetPrice(string price)
    {
        this.price.text = price;
    }
}
