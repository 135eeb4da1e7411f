/*
 * Pack row. SetData keeps the store product and fills the title, price, description and icon.
 * SetPrice swaps only the price text. OnPointerClick, a public method rather than an
 * IPointerClickHandler implementation, passes the product to the listener.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopPackItem : MonoBehaviour {
    public Text packName;
    public Text packPrice;
    public Text description;
    public Image packIcon;
    IShopPackItemClick listener;
    IAPItem data;

    public string productId { get { return data.productId; } }

    public void OnPointerClick() {
        // There is no null check, so SetOnClickListener must run before the first click.
        listener.OnShopPackItemClicked(data);
    }

    public void SetOnClickListener(IShopPackItemClick listen) {
        listener = listen;
    }

    public void SetData(IAPItem data, Sprite iapIcon) {
        this.data = data;
        packName.text = data.productTitle;
        packPrice.text = data.price;
        description.text = data.description;
        packIcon.sprite = iapIcon;
    }

    public void SetPrice(string priceLbl)
    {
        packPrice.text = priceLbl;
    }
}
