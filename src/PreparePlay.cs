/*
 * Pre-game popup that shows the boost list and the active boost the player picked. Show rebuilds
 * or refreshes the list every time it opens. The public UpdateList refreshes only while the popup
 * is active and enabled. OnEnable registers OnItemSelected with the list once, guarded by a flag,
 * so each selection sets activeBoostItem's sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreparePlay : PopupBase
{
    public ItemList list;

    public Image activeBoostItem;

    /// <summary>
    /// Keeps repeated enables from registering the listener again.
    /// </summary>
    private bool isSelectedItemListened = false;

    public void ClickBack()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_back);
        PlayCloseAnimation();
    }

    public void ClickShop()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_next);
        // The shop opens on its boost-item tab.
        SingletonMonoBehaviour<UIManager>.Instance.ShowPopup(Popup.ShopContainer, ShopState.BoostItem);
    }

    public void ClickPlay()
    {
        GameManager.Instance.ToGamePlay();
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_next);
    }

    public override void Show()
    {
        base.Show();

        list.UpdateList();
    }

    public void UpdateList()
    {
        if (isActiveAndEnabled)
        {
            list.UpdateList();
        }
    }

    private void OnItemSelected(Sprite spr)
    {
        activeBoostItem.sprite = spr;
    }

    private void OnEnable()
    {
        if (!isSelectedItemListened)
        {
            isSelectedItemListened = true;
            list.SetSelectedItemListener(OnItemSelected);
        }
    }
}
