/*
 * Coin tab of the shop. StartInit asks IAPHandler for products. The first success builds one row
 * per product whose id contains coin; later successes only refresh the prices of rows with
 * matching ids. A row click starts a purchase and shows the loading overlay. Success or failure
 * hides the overlay, and success also credits the purchase, refreshes coins, logs analytics and
 * turns ads off.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopCoin : MonoBehaviour, IOnShopCoinClick {
    const string COIN = "coin";
    
    public Transform viewport;
    public ShopCoinItem prefab;
    public Sprite[] packSprites;
    bool isInitiated;
    public GameObject loading;
    private List<ShopCoinItem> loadedShopCoin = new List<ShopCoinItem>();

    public void StartInit() {
        IAPHandler.Instance.Init(OnInitializeIAPSuccess, OnIAPFail);
    }

    void OnInitializeIAPSuccess(IAPItem[] items) {
		// StartInit runs on every ShopContainer.Show, so this branch keeps repeat initialisations
		// from adding rows again.
		if (isInitiated) {
			foreach(var item in items)
			{
				// Each store product is compared with every row, so rows sharing a product id all
				// get the new price.
				foreach (var ingameItem in loadedShopCoin) {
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
				// Sprites go to matching products in store order. packSprites needs at least as
				// many entries as there are coin products.
				if (item.productId.Contains(COIN)) {
					CreateListItem(item, packSprites[index]);
					index++;
				}
			}
		}
    }

    void OnIAPFail(string message) {
        UIManager.Instance.CreateMessagePopup(CopyText.IAP_FAIL);
        loading.SetActive(false);
    }

    void CreateListItem(IAPItem data, Sprite spr) {
        var item = Instantiate(prefab, viewport, false);
        item.SetOnClickListener(this);
        item.SetData(data, spr);
        loadedShopCoin.Add(item);
    }

    #region IOnShopCoinClick implementation
    public void OnItemClicked(IAPItem data) {
        IAPHandler.Instance.BuyProductID(data.productId, OnBuySuccess, OnIAPFail);
        AudioManager.Instance.PlaySFX(SFX.button_next);
        loading.SetActive(true);
    }
    #endregion

    void OnBuySuccess(IAPItem item) {
        AudioManager.Instance.PlaySFX(SFX.buy_coin);
        UserDataManager.Instance.OnPurchaseSuccess(item);
        UIManager.Instance.GetCoinContainer().UpdateCoin();
        loading.SetActive(false);
        // The logged value is the first reward's amount.
        Analytic.Instance.Send(AnalyticType.buy_coin_pack, item.rewards[0].amount, item.productId);
        PRIRONOR.ThirdParty.ThirdParty.Instance.DisableAds();
        UIManager.Instance.Shop.adsText.SetActive(false);
    }
}
