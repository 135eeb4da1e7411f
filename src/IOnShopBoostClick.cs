/*
 * Receives a shop boost click with the boost type and its data pack.
 */
using UnityEngine;

public interface IOnShopBoostClick
{
	void OnItemClicked(BoostType type, BoostDataPack package);
}
