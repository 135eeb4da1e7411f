using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Purchasing;
/// <summary>
/// None is 0, so a field never assigned holds None rather than a real tab.
/// </summary>
public enum ShopState
{
    None,
    Coin,
    BoostItem,
    Pack,
}
