/*
 * Each time it is enabled, waits 0.1 seconds of scaled time, then has Gameplay force the Oliver
 * skill tutorial.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UseSkillAnimationForce : MonoBehaviour
{
    void OnEnable()
    {
        StartCoroutine(ForSkillOliverAnimation());
    }

    IEnumerator ForSkillOliverAnimation()
    {
        yield return new WaitForSeconds(0.1f);

        SingletonMonoBehaviour<Gameplay>
            .Instance.ForceOliverSkillTutorial();
    }
}
