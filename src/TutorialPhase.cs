using UnityEngine;

/// <summary>
/// Freezes the game and the hero's controls when anything enters the trigger and shows the hint for
/// that spot; the tutorial's swipe steps move the hero from then on.
/// </summary>
public class TutorialPhase : MonoBehaviour
{
    public GameObject helpTutorial;

    void OnTriggerEnter(Collider other)
    {
        // With timeScale 0 the run stays frozen until a swipe or button sets it back to 1.
        Time.timeScale = 0;
        SingletonMonoBehaviour<Gameplay>.Instance.DisableController();
        helpTutorial.SetActive(true); 
    }
}
