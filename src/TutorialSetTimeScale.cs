/*
 * Freezes game time at scale 0, or restores normal scale 1, when called.
 */
using UnityEngine;

public class TutorialSetTimeScale : MonoBehaviour
{

    public void pause()
    {
        Time.timeScale = 0;
    }

    public void unPause()
    {
        Time.timeScale = 1;
    }
}
