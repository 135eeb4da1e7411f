/*
 * Plays sounds and shows short particle objects for hero actions, and keeps this object and a
 * ground blob under the hero. StartFollowHero resets the effect objects and starts FXFollow. The
 * action methods start timed coroutines. FallingCliff stops all of them, FXFollow included, before
 * hiding the blob and run effect.
 */
using System.Collections;
using UnityEngine;

public class GameSFX : MonoBehaviour
{
    public GameObject hero;
    public GameObject blobFX;
    public GameObject runFX;
    public GameObject jumpFX;
    public GameObject leftFX;
    public GameObject rightFX;
    public GameObject hitFX;
    public GameObject slideFX;

    public void SetHero(GameObject hero)
    {
        this.hero = hero;
    }

    public void Sliding()
    {
        AudioManager.Instance.PlaySFX(SFX.slide);
        StartCoroutine(SlideFX());
    }

    public void Jump()
    {
        StartCoroutine(JumpFX(jumpFX));
        AudioManager.Instance.PlaySFX(SFX.jump);
    }

    public void HeroLeft()
    {
        // Lane-change particles appear only while the hero is exactly on the ground (y == 0); the
        // sound plays either way.
        if (hero.transform.position.y == 0f)
        {
            StartCoroutine(ChangeLaneFx(leftFX));
        }
        AudioManager.Instance.PlaySFX(SFX.change_lane);
    }

    public void HeroRight()
    {
        if (hero.transform.position.y == 0f)
        {
            StartCoroutine(ChangeLaneFx(rightFX));
        }

        AudioManager.Instance.PlaySFX(SFX.change_lane);
    }

    public void StartFollowHero()
    {
        Restart();
        StartCoroutine(FXFollow());
    }

    public void HeroHitObstacle()
    {
        // Run particles stay off after a hit until Restart, or a jump or slide coroutine, turns
        // them back on.
        runFX.SetActive(false);
        StartCoroutine(ChangeLaneFx(hitFX));
    }

    private void Restart()
    {
        blobFX.SetActive(true);
        runFX.SetActive(true);

        hitFX.SetActive(false);
        slideFX.SetActive(false);
    }

    public void FallingCliff()
    {
        StopAllCoroutines();

        blobFX.SetActive(false);
        runFX.SetActive(false);
    }

    /*--COROUTINE--*/
    IEnumerator ChangeLaneFx(GameObject obj)
    {
        obj.SetActive(true);

        yield return new WaitForSeconds(.5f);

        obj.SetActive(false);
    }

    IEnumerator SlideFX()
    {
        runFX.SetActive(false);
        slideFX.SetActive(true);

        // Run particles return after 0.3 s, while the slide effect stays on until 0.7 s.
        yield return new WaitForSeconds(.3f);
        runFX.SetActive(true);

        yield return new WaitForSeconds(.4f);

        slideFX.SetActive(false);
    }

    IEnumerator JumpFX(GameObject obj)
    {
        runFX.SetActive(false);
        obj.SetActive(true);

        yield return new WaitForSeconds(.5f);
        // Waits at least 0.5 s, then until the hero lands back at exactly y = 0.
        yield return new WaitUntil(() => hero.transform.position.y == 0f);

        obj.SetActive(false);
        runFX.SetActive(true);
    }

    IEnumerator FXFollow()
    {
        while (GameplayManager.Instance.GetGameplay().STATE == GameplayState.Playing)
        {
            // The blob keeps the hero's x and z but is pinned to y = 0, so it stays on the ground
            // during jumps.
            blobFX.transform.position = new Vector3(hero.transform.position.x, 0f, hero.transform.position.z);

            transform.position = hero.transform.position;

            yield return new WaitForFixedUpdate();
        }
    }
}
