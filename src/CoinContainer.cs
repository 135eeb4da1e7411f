/*
 * Shows the player's coin balance in a text field, can hide or show itself, and opens the coin
 * shop popup when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinContainer : MonoBehaviour {

  public Text coinVal;
	public void ClickAddCoin () {
    // Does nothing while the shop is active in the hierarchy, so no second shop popup opens.
    if(!SingletonMonoBehaviour<UIManager>.Instance.Shop.gameObject.activeInHierarchy){
      SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_next);
      SingletonMonoBehaviour<UIManager>.Instance.ShowPopup(Popup.ShopContainer,ShopState.Coin);
    }
	}
  public void UpdateCoin(){
    coinVal.text = UserDataManager.Instance.GetCoin().ToString();
  }

	public void Hide () {
		gameObject.SetActive(false);
	}
	
	public void Show () {
		gameObject.SetActive(true);
	}
}
