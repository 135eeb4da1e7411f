/*
 * One row of the boost shop. SetData fills the name, description, price and icon from a boost
 * definition and one of its packs. A click then forwards that boost's type and pack to the
 * listener registered through SetOnClickListener.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ShopBoostListItem : MonoBehaviour, IPointerClickHandler {
    public Image icon;
    public Text itemName;
    public Text itemDesc;
    public Text itemPrice;
    public GameObject iconPlus;
    private BoostData data;
    private BoostDataPack package;
    private IOnShopBoostClick listener;

    public void SetData(BoostData data, BoostDataPack pack) {
        itemName.text = pack.name;
        itemDesc.text = data.description;
        itemPrice.text = pack.price.ToString();
        var boostSpr = RescMgr.Instance.GetTP4Icons(pack.icon);
        // The plus badge is switched on only here, for pack icons whose name contains revive;
        // nothing in this class switches it off.
        if (pack.icon.Contains("revive")) {
            iconPlus.SetActive(true);
        }
        icon.sprite = boostSpr;
        icon.SetNativeSize();
        this.data = data;
        this.package = pack;
    }

    public void SetOnClickListener(IOnShopBoostClick listen) {
        listener = listen;
    }

    #region IPointerClickHandler implementation
    public void OnPointerClick(PointerEventData eventData) {
        // Clicks are dropped until a listener has been registered.
        if (listener != null) {
            listener.OnItemClicked(data.boost_type, package);
        }
    }
    #endregion
}
