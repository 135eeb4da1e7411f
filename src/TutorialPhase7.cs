/*
 * On enable, switches the UI to the gameplay view and shows phase8 one second of scaled time
 * later, so a zero time scale holds it back.
 */
using System.Collections;
using System.Collections.Generic;
using BG;
using UnityEngine;

public class TutorialPhase7 : MonoBehaviour
{
    public GameObject phase8;
    void OnEnable()
    {
        SingletonMonoBehaviour<UIManager>.Instance.SetState(ViewState.Gameplay);
        StartCoroutine(phase8start());
    }

    private IEnumerator phase8start()
    {
        yield return new WaitForSeconds(1);
        phase8.SetActive(true);
    }
}
