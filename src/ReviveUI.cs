/*
 * Popup offering a revive with a ten-second countdown. Show fills the revive count and starts
 * Countdown; the player either clicks revive, which calls the gameplay's OnUseRevive and hides, or
 * the countdown ends, closes the popup and shows the game-over screen.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ReviveUI : PopupBase
{

    public TextMeshProUGUI reviveAvailable;
    public TextMeshProUGUI timerTextCurrent;
    public TextMeshProUGUI timerTextNext;

    int count;
    /// <summary>
    /// Held so Hide can stop the running countdown before closing.
    /// </summary>
    Coroutine countdown;

    public override void Show()
    {
        base.Show();
        UpdateReviveRequired();
        countdown = StartCoroutine(Countdown());
    }

    public override void Hide()
    {
        StopCoroutine(countdown);
        base.Hide();
    }

    void UpdateReviveRequired()
    {
        reviveAvailable.text = GameplayManager.Instance.GetGameplay().GetReviveRequired().ToString();
    }

    IEnumerator Countdown()
    {
        // Each loop pass takes two ticks, so an even start is needed to land exactly on 0; from 10
        // it runs five passes of two seconds.
        count = 10;
        timerTextCurrent.text = count.ToString();
        timerTextNext.text = count.ToString();

        Animator timerCurrentAnimator = timerTextCurrent.GetComponent<Animator>();
        Animator timerNextAnimator = timerTextNext.GetComponent<Animator>();

        while (count > 0)
        {
            yield return new WaitForSeconds(1f);
            timerCurrentAnimator.Play("FadeOut");
            count--;
            timerTextNext.text = count.ToString();
            timerNextAnimator.Play("FadeIn");

            yield return new WaitForSeconds(1f);

            timerNextAnimator.Play("FadeOut");
            count--;
            timerTextCurrent.text = count.ToString();
            timerCurrentAnimator.Play("FadeIn");
        }

        // Rebind resets both animators so the labels start from their default state next time.
        timerCurrentAnimator.Rebind();
        timerNextAnimator.Rebind();

        // Calls the base Hide directly, since the override would stop this very coroutine.
        base.Hide();
        GameManager.Instance.ShowGameOverUI();
    }


    public void OnReviveButtonClicked()
    { 
        // fncs for initialising revive
        // just move to gameplay

        GameplayManager.Instance.GetGameplay().OnUseRevive();

        // hide popup
        Hide();
    }
}
