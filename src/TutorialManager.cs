/*
 * Holds one shared TutorialPrefab and forwards the intro, backpack, boost and shield steps to its
 * phase methods, but only while the user's tutorial is unfinished. SetTutorialPrefab must run
 * before any step is shown, or the forwarded call hits a null reference.
 */
using UnityEngine;

public sealed class TutorialManager
{
    /// <summary>
    /// Created once when the class is first used; the private constructor prevents other instances.
    /// </summary>
    private static readonly TutorialManager instance = new TutorialManager();
    private TutorialManager() { }

    public static TutorialManager Instance
    {
        get { return instance; }
    }

    private TutorialPrefab tutorialPrefab;
    public void SetTutorialPrefab(TutorialPrefab tutorialPrefab)
    {
        this.tutorialPrefab = tutorialPrefab;
    }

    public void OfferTutorial()
    {
        if (!UserDataManager.Instance.IsTutorialFinished)
        {
            tutorialPrefab.GoPhase0();
        }
    }

    public void ShowPlayInBackpack()
    {
        if (!UserDataManager.Instance.IsTutorialFinished)
        {
            tutorialPrefab.GoPhase3();
        }
    }

    public void ShowUseBoostItem()
    {
        if (!UserDataManager.Instance.IsTutorialFinished)
        {
            tutorialPrefab.GoPhase10();
        }
    }

    public void ShowShieldUsed()
    {
        if (!UserDataManager.Instance.IsTutorialFinished)
        {
            tutorialPrefab.GoPhase11();
        }
    }
}
