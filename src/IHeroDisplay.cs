/*
 * Lets callers show or hide a hero's magnet display.
 */
using UnityEngine;

public interface IHeroDisplay { 

    void ShowMagnet();

    void HideMagnet();
}
