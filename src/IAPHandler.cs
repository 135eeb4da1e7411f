using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Unity IAP store of the seven consumables, coins before packs. It only answers its callers:
/// they grant the rewards themselves (UserDataManager.OnPurchaseSuccess).
/// </summary>
public class IAPHandler : SingletonMonoBehaviour<IAPHandler>, IStoreListener
{
    /// <summary>
    /// Shop rows take their sprites by this order.
    /// </summary>
    static readonly string[] productIds = {
        Config.iap_coin_1, Config.iap_coin_2, Config.iap_coin_3,
        Config.iap_pack_1, Config.iap_pack_2, Config.iap_pack_3, Config.iap_pack_4
    };

    IStoreController controller;
    bool isInitializing;
    Action<IAPItem[]> onInitSuccess;
    Action<string> onInitFail;

    string buyingId;
    Action<IAPItem> onBuySuccess;
    Action<string> onBuyFail;

    /// <summary>
    /// Starts the store unless it is ready or starting; after a failure it tries again.
    /// </summary>
    public void Init()
    {
        if (controller != null || isInitializing)
        {
            return;
        }
        isInitializing = true;
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (string id in productIds)
        {
            builder.AddProduct(id, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Answers the items with the store's prices at once when the store is ready, otherwise once
    /// it has started or failed.
    /// </summary>
    public void Init(Action<IAPItem[]> onSuccess, Action<string> onFail)
    {
        if (controller != null)
        {
            onSuccess(productIds.Select(GetIAPItemByPackName).ToArray());
            return;
        }
        onInitSuccess += onSuccess;
        onInitFail += onFail;
        Init();
    }

    /// <summary>
    /// Answers exactly one of the two callbacks, on a later frame.
    /// </summary>
    public void BuyProductID(string productId, Action<IAPItem> onSuccess, Action<string> onFail)
    {
        StartCoroutine(Buy(productId, onSuccess, onFail));
    }

    /// <summary>
    /// Asks the store a frame later, so that the answer comes after the caller's own follow-up
    /// (ShopCoin and ShopPack raise their loading overlay after asking).
    /// </summary>
    IEnumerator Buy(string productId, Action<IAPItem> onSuccess, Action<string> onFail)
    {
        yield return null;
        Product product = controller == null ? null : controller.products.WithID(productId);
        if (product == null || !product.availableToPurchase)
        {
            onFail("Product not available: " + productId);
        }
        else if (buyingId != null)
        {
            onFail("Another purchase is in progress");
        }
        else
        {
            buyingId = productId;
            onBuySuccess = onSuccess;
            onBuyFail = onFail;
            controller.InitiatePurchase(product);
        }
    }

    /// <summary>
    /// The item for a product id, also without the store (then with an empty price); null for an
    /// unknown id.
    /// </summary>
    public IAPItem GetIAPItemByPackName(string packName)
    {
        int index = Array.IndexOf(productIds, packName);
        if (index < 0)
        {
            return null;
        }
        Product product = controller == null ? null : controller.products.WithID(packName);
        IAPItemReward[] rewards = GetRewards(index);
        return new IAPItem
        {
            productId = packName,
            productTitle = Config.iap_name[packName],
            description = string.Join("\n", rewards.Select(r => r.amount + " " + r.iapRewardType)),
            price = product == null ? string.Empty : product.metadata.localizedPriceString,
            rewards = rewards
        };
    }

    /// <summary>
    /// Index in productIds: 0-2 are coin_1..3, 3-6 are pack_1..4.
    /// </summary>
    static IAPItemReward[] GetRewards(int index)
    {
        switch (index)
        {
            case 3: return GameMatrix.iap_pack_1_reward;
            case 4: return GameMatrix.iap_pack_2_reward;
            case 5: return GameMatrix.iap_pack_3_reward;
            case 6: return GameMatrix.iap_pack_4_reward;
            default:
                return new[] { new IAPItemReward { iapRewardType = IAPRewardType.Coin, amount = GameMatrix.iap_coin_reward[index] } };
        }
    }

    #region IStoreListener implementation
    public void OnInitialized(IStoreController storeController, IExtensionProvider extensions)
    {
        controller = storeController;
        isInitializing = false;
        Action<IAPItem[]> callbacks = onInitSuccess;
        onInitSuccess = null;
        onInitFail = null;
        if (callbacks != null)
        {
            callbacks(productIds.Select(GetIAPItemByPackName).ToArray());
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.LogWarning("IAP init failed: " + error);
        isInitializing = false;
        Action<string> callbacks = onInitFail;
        onInitSuccess = null;
        onInitFail = null;
        if (callbacks != null)
        {
            callbacks(error.ToString());
        }
    }

    /// <summary>
    /// A purchase nobody here asked for (for example one left unfinished from an earlier start) is only
    /// completed.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Action<IAPItem> callback = onBuySuccess;
        string id = e.purchasedProduct.definition.id;
        if (id == buyingId)
        {
            EndPurchase();
            callback(GetIAPItemByPackName(id));
        }
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Action<string> callback = onBuyFail;
        if (product.definition.id == buyingId)
        {
            EndPurchase();
            callback(failureReason.ToString());
        }
    }
    #endregion

    void EndPurchase()
    {
        buyingId = null;
        onBuySuccess = null;
        onBuyFail = null;
    }
}
