/*
 * Receives a shop pack item click with its IAPItem.
 */
using UnityEngine;

public interface IShopPackItemClick
{
	void OnShopPackItemClicked(IAPItem data);
}
