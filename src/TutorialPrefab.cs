/*
 * Runs the tutorial's steps by switching phase objects on and off, each step playing the button
 * sound. The early phases walk from the intro through the prepare-play popup to the backpack.
 * TutorialManager reaches phase 3 and the boost and shield steps only while the tutorial is
 * unfinished. A tutorial run ends in EndTutorial or SkipTutorial, which mark the tutorial finished
 * and destroy this object; Init loads and instantiates the prefab from Resources.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialPrefab : MonoBehaviour
{
    public GameObject theTutorial;

    public GameObject phase0; // Tutorial Introduction
    public GameObject phase1; // Prepare Play
    public GameObject phase2; // Play Button
    public GameObject phase3; // Play In BackpackPop
    public GameObject phase4; // Inventory
    public GameObject phase5; // CoinAmt
    public GameObject phase6; // ScoreAmt
    public GameObject phase7; // TiltControl
    public GameObject phase8; // pauseButton
    public GameObject phase9; // ReviveFrame
    public GameObject phase10; // GetBoost
    public GameObject phase11; // Shield Used
    public GameObject phase11Gameplay; // Shield Lane Blocker
    public GameObject phase14; // FinishTutorial
    public GameObject phase11UI;
    /// <summary>
    /// Shown for the half second between leaving phase 1 and showing phase 2.
    /// </summary>
    public GameObject dimmer;

    public Sprite shieldBarrier;

    public void GoPhase0()
    {
        phase0.SetActive(true);

        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_next);
    }

    public void GoPhase1()
    {
        phase1.SetActive(true);
        phase0.SetActive(false);
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_next);
    }

    public void GoPhase2()
    {
        dimmer.SetActive(true);
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_next);

        SingletonMonoBehaviour<UIManager>.Instance.ShowPopup(Popup.PreparePlay, ShopState.None);

        // Ensures at least one shield without adding to an existing stock: 3 goes to 2 and back to
        // 3, while 0 becomes 1.
        if (UserDataManager.Instance.GetBoostItemAmount(BoostType.ShieldBarrier) > 0)
        UserDataManager.Instance.AddBoostItem(BoostType.ShieldBarrier, -1);

        UserDataManager.Instance.AddBoostItem(BoostType.ShieldBarrier, 1);

        phase1.SetActive(false);
        StartCoroutine(IntoPhase2());
    }

    public void GoPhase3()
    {
        phase2.SetActive(false);
        phase3.SetActive(true);
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_next);
    }

    public void ToTutorial()
    {
        GameManager.Instance.ToTutorial();
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_next);
    }

    /// <summary>
    /// Unfreezes time and hides the boost prompt; phase10 itself is not shown here.
    /// </summary>
    public void GoPhase10()
    {
        Time.timeScale = 1;
        phase10.SetActive(false);
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_next);
    }

    /// <summary>
    /// Unfreezes time, hides the boost prompt and shows both the gameplay and UI parts of the
    /// shield step.
    /// </summary>
    public void GoPhase11()
    {
        Time.timeScale = 1;
        phase10.SetActive(false);
        phase11Gameplay.SetActive(true);
        phase11UI.SetActive(true);
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_next);

    }

    /// <summary>
    /// Leaves the run for the main menu with the controller re-enabled and shows the finish panel;
    /// the tutorial is only marked done in EndTutorial.
    /// </summary>
    public void GoPhase14()
    {
        GameManager.Instance.ToMainMenu();
        SingletonMonoBehaviour<Gameplay>.Instance.EnableController();
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_next);
        SingletonMonoBehaviour<AudioManager>.Instance.ChangeBGMClip(BGM.startscreen);
        GameplayManager.Instance.StopGame();
        phase14.SetActive(true);
    }

    public void EndTutorial()
    {
        GameManager.Instance.ToMainMenu();
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_next);
        Analytic.Instance.Send(AnalyticType.tutorial_completed, 0, string.Empty);
        UserDataManager.Instance.FinishTutorial();

        Destroy(gameObject);
    }

    public void SkipTutorial()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_next);
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.button_next);
        Analytic.Instance.Send(AnalyticType.tutorial_skip, 0, string.Empty);
        // Removes one shield if any are held: 1 becomes 0, and 0 stays 0.
        if(UserDataManager.Instance.GetBoostItemAmount(BoostType.ShieldBarrier) > 0)
        UserDataManager.Instance.AddBoostItem(BoostType.ShieldBarrier, -1);

        UserDataManager.Instance.FinishTutorial();

        Destroy(gameObject);
    }

    IEnumerator IntoPhase2()
    {
        // A scaled-time wait, so it stalls while the time scale is 0.
        yield return new WaitForSeconds(0.5f);

        phase2.SetActive(true);
        dimmer.SetActive(false);
    }

    public void SetBoostItemTutorial()
    {
        UserDataManager.Instance.SetSelectedItem(BoostType.ShieldBarrier);
        SingletonMonoBehaviour<UIManager>.Instance.GetPreparePlay().activeBoostItem.sprite = shieldBarrier;
        // Goes through TutorialManager, so phase 3 appears only while the tutorial is unfinished.
        TutorialManager.Instance.ShowPlayInBackpack();
    }

    public IEnumerator Init()
    {
        // Loads the tutorial prefab from Resources without blocking and instantiates it at
        // UIManager.v3zero; the caller must run this as a coroutine.
        ResourceRequest req = Resources.LoadAsync("Prefabs/Tutorial/TutorialPrefab");
        yield return req;
        GameObject go = req.asset as GameObject;
        go = Instantiate(go, UIManager.v3zero, Quaternion.identity);
    }
}
