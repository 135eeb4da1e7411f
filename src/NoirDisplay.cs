/*
 * Toggles Noir's magnet object through IHeroDisplay; magnet must be set first.
 */
using UnityEngine;

public class NoirDisplay : MonoBehaviour, IHeroDisplay {
    public GameObject magnet;

    public void HideMagnet()
    {
        magnet.SetActive(false);
    }

    public void ShowMagnet()
    {
        magnet.SetActive(true);
    }
}
