/*
 * Receives a coin shop item click with the clicked IAPItem.
 */
using UnityEngine.Purchasing;

public interface IOnShopCoinClick
{
	void OnItemClicked(IAPItem data);
}
