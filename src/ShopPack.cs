/*
 * Pack tab of the shop. It works like the coin tab but starts IAP initialisation in Start, lists
 * products whose id contains pack, and logs a pack analytics event on purchase. The first IAP
 * success builds rows with icons in store order. Later successes only refresh the prices of rows
 * with matching ids.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopPack : MonoBehaviour, IShopPackItemClick {
    const string PACK = "pack";

    public Transform parent;
    public ShopPackItem prefab;
    public Sprite[] packIcons;
    bool isInitiated;
    public GameObject loading;
    private List<ShopPackItem> loadedPacks = new List<ShopPackItem>();

    public void Start() {
        // Start runs once, when the component first becomes active, unlike ShopCoin.StartInit,
        // which runs on each container Show.
        IAPHandler.Instance.Init(OnInitializeIAPSuccess, OnIAPFail);
    }

    void OnInitializeIAPSuccess(IAPItem[] items) {
		if (isInitiated) {
			foreach(var item in items)
			{
				foreach (var ingameItem in loadedPacks) {
					if(item.productId == ingameItem.productId)
					{
						ingameItem.SetPrice(item.price);
					}
				}
			}
		} else {
			isInitiated = true;
			int index = 0;
			foreach (var item in items) {
				if (item.productId.Contains(PACK)) {				
					// index advances only for matching products, so packIcons[n] goes to the nth
					// pack product. The array needs one icon per pack product.
					CreateListItem(item, packIcons[index++]);
				}
			}
		}
    }

    void OnIAPFail(string message) {
        UIManager.Instance.CreateMessagePopup(CopyText.IAP_FAIL);
        loading.SetActive(false);
    }

    void CreateListItem(IAPItem data, Sprite packIcon) {
        var item = Instantiate(prefab, parent, false);
        item.SetOnClickListener(this);
        item.SetData(data, packIcon);
        loadedPacks.Add(item);
    }

    void OnBuySuccess(IAPItem item) {
        UserDataManager.Instance.OnPurchaseSuccess(item);
        UIManager.Instance.GetCoinContainer().UpdateCoin();
        loading.SetActive(false);
        // Unlike the coin tab, the logged value is always 0.
        Analytic.Instance.Send(AnalyticType.buy_item_pack, 0, item.productId);
        PRIRONOR.ThirdParty.ThirdParty.Instance.DisableAds();
        // Buying a pack hides the container's ads hint, matching the ads being disabled on the
        // line above.
        UIManager.Instance.Shop.adsText.SetActive(false);
    }

    #region IShopPackItemClick implementation
    public void OnShopPackItemClicked(IAPItem data) {
        AudioManager.Instance.PlaySFX(SFX.button_next);
        IAPHandler.Instance.BuyProductID(data.productId, OnBuySuccess, OnIAPFail);
        // OnBuySuccess or OnIAPFail hides the overlay again.
        loading.SetActive(true);
    }
    #endregion
}
