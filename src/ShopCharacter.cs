/*
 * Character shop popup. A coroutine builds one row per entry in Config.heroes_id, and each row's
 * sibling index picks its id. A row click opens a confirm dialog. Confirming tries the unlock; on
 * failure it offers the coin shop. In both cases it then refreshes the coin display and every row.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopCharacter : PopupBase, IOnShopCharaClick {
    public ShopCharaItem prefab;
    public Transform itemList;
    private List<ShopCharaItem> loadedItems = new List<ShopCharaItem>();

    public void Start() {
        StartCoroutine(GenerateList());
    }

    public void ClickBack() {
        AudioManager.Instance.PlaySFX(SFX.button_back);
        PlayCloseAnimation();
    }

    IEnumerator GenerateList() {
        // Yielding null moves row creation to the frame after Start.
        yield return null;
        // The loop variable is unused, because each row reads its id by sibling index. itemList
        // must start empty so that row n maps to heroes_id[n].
        foreach (var item in Config.heroes_id) {
            CreateListItem();
        }
    }

    void UpdateAllListItem() {
        foreach (var item in loadedItems) {
            UpdateListItem(item);
        }
    }

    void CreateListItem() {
        var item = Instantiate(prefab, itemList, false);
        item.SetOnClickListener(this);
        UpdateListItem(item);
        loadedItems.Add(item);
    }

    void UpdateListItem(ShopCharaItem item) {
        // Availability is set before SetData because SetData reads canBuy to choose between price
        // and Unlocked text.
        item.SetCharacterAvailable(GetCharacterIsAvailable(Config.heroes_id[item.transform.GetSiblingIndex()]));
        item.SetData(Config.heroes_id[item.transform.GetSiblingIndex()]);
    }

    void ShowConfirmationDialog(int index) {
        UIManager.Instance.CreateConfirmPopUp("Unlock " + Config.heroes_id[index] + " ?", () => {
            OnConfirmDialogOk(index);
        }, null);
    }

    void OnConfirmDialogOk(int index) {
        // A false result opens the coin-shop offer. The coin refresh and row update below still
        // run either way.
        if (UserDataManager.Instance.UnlockHero(Config.heroes_id[index]) == false) {
            UIManager.Instance.CreateConfirmPopUp(CopyText.NOT_ENOUGH_COIN_GO_SHOP, () => {
                UIManager.Instance.ShowPopup(Popup.ShopContainer, ShopState.Coin);
            }, null);
        }
        UIManager.Instance.GetCoinContainer().UpdateCoin();
        UpdateAllListItem();

    }

    #region IOnShopCharaClick implementation
    public void OnItemClicked(int index) {
        ShowConfirmationDialog(index);
    }
    #endregion

    bool GetCharacterIsAvailable(string id) {
        return UserDataManager.Instance.LoadHeroesUnlockStat()[id];
    }
}
