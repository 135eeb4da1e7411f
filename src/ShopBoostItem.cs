/*
 * Builds the boost tab's rows once at Start: one prefab row for each pack of each boost except
 * None, and each row reports its click back here. A click asks the player to confirm, and Buy then
 * either spends coins and refreshes the coin display, or offers to open the coin tab of the shop.
 */
using UnityEngine;

/// <summary>
/// Boost tab of the shop: one row per pack of every boost but None, bought with coins.
/// </summary>
public class ShopBoostItem : MonoBehaviour, IOnShopBoostClick {
    public Transform container;
    public ShopBoostListItem prefab;

    void Start() {
        foreach (BoostData data in DataManager.Instance.LoadAllBoostData()) {
            if (data.boost_type == BoostType.None) {
                continue;
            }
            foreach (BoostDataPack pack in data.packs) {
                // Passing false keeps the prefab's local position, rotation and scale under the
                // container instead of its world placement.
                var item = Instantiate(prefab, container, false);
                item.SetOnClickListener(this);
                item.SetData(data, pack);
            }
        }
    }

    #region IOnShopBoostClick implementation
    public void OnItemClicked(BoostType type, BoostDataPack package) {
        AudioManager.Instance.PlaySFX(SFX.button_next);
        UIManager.Instance.CreateConfirmPopUp(string.Format(CopyText.BUY_WITH_COIN, package.name, package.price),
            () => Buy(type, package));
    }
    #endregion

    void Buy(BoostType type, BoostDataPack package) {
        if (UserDataManager.Instance.TryBuyBoostItem(type, package.amount, package.price)) {
            AudioManager.Instance.PlaySFX(SFX.buy_item);
            UIManager.Instance.GetCoinContainer().UpdateCoin();
        } else {
            // This second dialog is opened from inside the first dialog's yes callback, so it
            // appears after the first one has been answered.
            UIManager.Instance.CreateConfirmPopUp(CopyText.NOT_ENOUGH_COIN_GO_SHOP,
                () => UIManager.Instance.ShowPopup(Popup.ShopContainer, ShopState.Coin));
        }
    }
}
