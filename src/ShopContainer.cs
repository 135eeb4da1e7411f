/*
 * Shop popup with three tabs; ShopState None means no tab was requested. Show opens the popup if
 * needed, switches tabs through SetState and starts coin product initialisation. The tab buttons
 * also call SetState. SetState toggles each tab's content, button interactivity, label alpha,
 * gradient dimmer and ads hint, then resets every container's vertical position. Closing from the
 * boost tab also refreshes the pre-play list.
 */
using UnityEngine;
using UnityEngine.UI;

public enum ShopState {
    None,
    Coin,
    BoostItem,
    Pack
}

public class ShopContainer : PopupBase {
    public ShopCoin shopCoin;
    public ShopBoostItem shopBoostItem;
    public ShopPack shopPack;

    public Button coinShopBtn;
    public Text coinShopTxt;

    public Button shopItemBtn;
    public Text shopItemTxt;

    public Button shopPackBtn;
    public Text shopPackTxt;

    public RectTransform coinContainer;
    public RectTransform boostItemContainer;
    public RectTransform packContainer;

    public GameObject adsText;
    public GameObject dimmerGradation;

    /// <summary>
    /// viewState starts as None, so the first SetState to a real tab always applies its toggles.
    /// </summary>
    ShopState viewState;
    bool hasAds = true;

    public void ClickShopCoin() {
        // Each tab button plays the forward sound, then defers everything else to SetState.
        AudioManager.Instance.PlaySFX(SFX.button_next);
        SetState(ShopState.Coin);
    }

    public void ClickShopItem() {
        AudioManager.Instance.PlaySFX(SFX.button_next);
        SetState(ShopState.BoostItem);
    }

    public void ClickShopPack() {
        AudioManager.Instance.PlaySFX(SFX.button_next);
        SetState(ShopState.Pack);
    }

    public void ClickClose() {
        AudioManager.Instance.PlaySFX(SFX.button_back);
        PlayCloseAnimation();
        // viewState still holds the last tab shown, so the pre-play refresh happens only if the
        // boost tab was open at close.
        if (viewState == ShopState.BoostItem) {
            UIManager.Instance.GetPreparePlay().UpdateList();
        }
    }

    void SetState(ShopState state) {
        // Reselecting the current tab skips the toggles but still resets positions below.
        if (viewState != state) {
            viewState = state;
            switch (state) {
                case ShopState.Coin:
                    shopBoostItem.gameObject.SetActive(false);
                    shopPack.gameObject.SetActive(false);
                    shopCoin.gameObject.SetActive(true);
                    // The active tab's button is made non-interactable with a fully opaque label;
                    // the other two stay clickable with labels at half alpha.
                    coinShopBtn.interactable = false;
                    // Each new Color keeps the label's RGB and changes only its alpha.
                    coinShopTxt.color = new Color(coinShopTxt.color.r, coinShopTxt.color.g, coinShopTxt.color.b, 1f);
                    shopItemBtn.interactable = true;
                    shopItemTxt.color = new Color(shopItemTxt.color.r, shopItemTxt.color.g, shopItemTxt.color.b, 0.5f);
                    shopPackBtn.interactable = true;
                    shopPackTxt.color = new Color(shopPackTxt.color.r, shopPackTxt.color.g, shopPackTxt.color.b, 0.5f);
                    dimmerGradation.SetActive(true);
                    // The ads hint shows on the coin and pack tabs unless ads were disabled.
                    if (!PRIRONOR.ThirdParty.ThirdParty.Instance.IsAdsDisabled) {
                        adsText.SetActive(true);
                    }
                    break;
                case ShopState.BoostItem:
                    // Exactly one of the three content objects stays active per case.
                    shopBoostItem.gameObject.SetActive(true);
                    shopPack.gameObject.SetActive(false);
                    shopCoin.gameObject.SetActive(false);
                    coinShopBtn.interactable = true;
                    coinShopTxt.color = new Color(coinShopTxt.color.r, coinShopTxt.color.g, coinShopTxt.color.b, 0.5f);
                    shopItemBtn.interactable = false;
                    shopItemTxt.color = new Color(shopItemTxt.color.r, shopItemTxt.color.g, shopItemTxt.color.b, 1f);
                    shopPackBtn.interactable = true;
                    shopPackTxt.color = new Color(shopPackTxt.color.r, shopPackTxt.color.g, shopPackTxt.color.b, 0.5f);
                    // The boost tab is the only one without the gradient dimmer and the ads hint.
                    dimmerGradation.SetActive(false);
                    adsText.SetActive(false);
                    break;
                case ShopState.Pack:
                    // Same pattern as Coin, with the pack content active and the pack button
                    // disabled.
                    shopBoostItem.gameObject.SetActive(false);
                    shopPack.gameObject.SetActive(true);
                    shopCoin.gameObject.SetActive(false);
                    coinShopBtn.interactable = true;
                    coinShopTxt.color = new Color(coinShopTxt.color.r, coinShopTxt.color.g, coinShopTxt.color.b, 0.5f);
                    shopItemBtn.interactable = true;
                    shopItemTxt.color = new Color(shopItemTxt.color.r, shopItemTxt.color.g, shopItemTxt.color.b, 0.5f);
                    shopPackBtn.interactable = false;
                    shopPackTxt.color = new Color(shopPackTxt.color.r, shopPackTxt.color.g, shopPackTxt.color.b, 1f);
                    dimmerGradation.SetActive(true);
                    if (!PRIRONOR.ThirdParty.ThirdParty.Instance.IsAdsDisabled) {
                        adsText.SetActive(true);
                    }
                    break;
            }
        }

        // This runs whether or not the tab changed, so every container's y returns to 0 on each
        // call.
        ResetPos(coinContainer);
        ResetPos(boostItemContainer);
        ResetPos(packContainer);
    }

    /// <summary>
    /// Only y is zeroed; x keeps its current value.
    /// </summary>
    void ResetPos(RectTransform rectTrans) {
        var pos = rectTrans.anchoredPosition;
        pos.y = 0f;
        rectTrans.anchoredPosition = pos;
    }

    public void Show(ShopState shopState) {
        // If the popup is already open, a requested tab is switched to here. If it is closed,
        // SetState may run here and again below with the same state, and the second call only
        // resets positions.
        if (shopState != ShopState.None) {
            SetState(shopState);
        }
        // Opening the popup shows the requested tab, or Coin when none is requested.
        if (!gameObject.activeInHierarchy) {
            Show();
            SetState(shopState != ShopState.None ? shopState : ShopState.Coin);
        }
        // Runs on every call, even when the popup was already open. ShopCoin then refreshes prices
        // after its first load.
        shopCoin.StartInit();
    }
}
