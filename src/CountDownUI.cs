/*
 * Plays a three-second countdown: Show activates the object and starts a coroutine that shows 3,
 * 2, 1 in one display image, then ends the gameplay pause and hides.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CountDownUI : MonoBehaviour {
    public Image num1;
    public Image num2;
    public Image num3;
    public Image countd;

    public void Reset(){
        num1.gameObject.SetActive(true);
        num2.gameObject.SetActive(true);
        num3.gameObject.SetActive(true);
        countd.gameObject.SetActive(true);
    }
    IEnumerator CountDown(){
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.countdown);
        countd.sprite = num3.sprite;
        // Realtime waits keep counting even if Time.timeScale is zero during the pause.
        yield return new WaitForSecondsRealtime(1);
        countd.sprite = num2.sprite;
        yield return new WaitForSecondsRealtime(1);
        countd.sprite = num1.sprite;
        yield return new WaitForSecondsRealtime(1);
        GameplayManager.Instance.GetGameplay ().PauseEnd ();
        Hide();
    }
    
    public void Hide()
    {
        gameObject.SetActive (false);
    }
    
    public void Show()
    {
        gameObject.SetActive (true);
        // Activation must come first, because Unity cannot start a coroutine on an inactive
        // object.
        StartCoroutine(CountDown());
    }
}
