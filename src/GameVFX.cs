/*
 * Shows particle effects and plays sounds for hero actions, pickups, obstacle hits and character
 * abilities. StartFollowHero clears the effect objects through Restart and starts FXFollow, which
 * moves this object and a ground blob with the hero while the game state is Playing or Revived.
 * Action methods start short coroutines that switch objects on and off by timer. FallingCliff
 * stops every running coroutine before hiding effects and starting the water splash. Pickup and
 * ability methods emit single particles, and hit effects are spawned from prefabs and destroyed
 * after 2 s.
 */
using System.Collections;
using UnityEngine;

public class GameVFX : MonoBehaviour
{
    public GameObject hero;
    public GameObject blobFX;
    public GameObject runFX;
    public GameObject jumpFX;
    public GameObject leftFX;
    public GameObject rightFX;
    public GameObject hitFX;
    public GameObject slideFX;
    public GameObject reviveFX;
    public GameObject manaFX;
    public GameObject coinFx;
    public GameObject shieldFX;
    public GameObject hanaSmokeFX;
    public GameObject hanaHitFX;
    public GameObject startDashFX;
    public GameObject oliverVFX;
    public GameObject bobVFX;
    public GameObject bobHitVFX;
    public GameObject noirVFX;
    public GameObject hugoVFX;
    public GameObject charlesVFX;
    public GameObject muraVFX;
    public GameObject muraVFXAura;

    public GameObject dropWaterVFX;

    [SerializeField]
    private GameObject shieldEndFX;

    /// <summary>
    /// Particle systems under charlesVFX and muraVFX, collected once in Start; the emit and clear
    /// helpers below need Start to have run first.
    /// </summary>
    private ParticleSystem[] charlesPS;
    private ParticleSystem[] muraSlicePS;

    [SerializeField]
    private GameObject muraHurtFXPrefab;

    [SerializeField]
    private GameObject obstacleHitFXPrefab;


    void Start()
    {
        charlesPS = charlesVFX.GetComponentsInChildren<ParticleSystem>();
        muraSlicePS = muraVFX.GetComponentsInChildren<ParticleSystem>();
    }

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
        // Lane-change particles show only when the hero is exactly at y = 0; the sound plays in
        // the air too.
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
        runFX.SetActive(false);
        StartCoroutine(ChangeLaneFx(hitFX));
    }

    private void Restart()
    {
        blobFX.SetActive(true);
        runFX.SetActive(true);

        // Turns off the hero-specific effects listed below so a new run does not start with any of
        // them left on from before.
        hitFX.SetActive(false);
        slideFX.SetActive(false);

        /* Hero Effect */

        oliverVFX.SetActive(false);
        noirVFX.SetActive(false);
        bobVFX.SetActive(false);
        bobHitVFX.SetActive(false);
        shieldFX.SetActive(false);
        hanaSmokeFX.SetActive(false);
        shieldEndFX.SetActive(false);
        hugoVFX.SetActive(false);
        charlesVFX.SetActive(false);
        dropWaterVFX.SetActive(false);
        muraVFX.SetActive(false);
    }

    public void FallingCliff()
    {
        // Stops pending coroutines first, so a jump or slide routine cannot turn run particles
        // back on, then switches off the effects those routines left on; the water-drop routine
        // starts afterwards so it is not stopped too.
        StopAllCoroutines();
        jumpFX.SetActive(false);
        leftFX.SetActive(false);
        rightFX.SetActive(false);
        slideFX.SetActive(false);
        shieldFX.SetActive(false);
        blobFX.SetActive(false);

        bobVFX.SetActive(false);
        runFX.SetActive(false);

        StartCoroutine(StartWaterDropFX());
    }

    public void HideRunFx()
    {
        runFX.SetActive(false);
    }

    public void ShowRunFx()
    {
        runFX.SetActive(true);
    }

    IEnumerator StartWaterDropFX()
    {
        // The splash object and sound last 1 s, after which the object is hidden again.
        dropWaterVFX.SetActive(true);

        AudioManager.Instance.PlaySFX(SFX.water_splash);

        yield return new WaitForSeconds(1f);

        dropWaterVFX.SetActive(false);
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

        // Run particles come back after 0.3 s; the slide effect lasts until 0.7 s.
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
        // Holds at least 0.5 s, then waits until the hero is back at exactly y = 0 before
        // restoring run particles.
        yield return new WaitUntil(() => hero.transform.position.y == 0f);

        obj.SetActive(false);
        runFX.SetActive(true);
    }

    IEnumerator FXFollow()
    {
        while (FollowHero())
        {
            // The blob copies the hero's x and z but stays at y = 0, so it marks the ground under
            // a jumping hero.
            blobFX.transform.position = new Vector3(hero.transform.position.x, 0f, hero.transform.position.z);

            transform.position = hero.transform.position;

            yield return new WaitForFixedUpdate();
        }
    }

    bool FollowHero()
    {
        // Revived is accepted alongside Playing, so the follow loop keeps running while the state
        // is Revived.
        return GameplayManager.Instance.GetGameplay().STATE == GameplayState.Playing || GameplayManager.Instance.GetGameplay().STATE == GameplayState.Revived;
    }

    public void CollectCoin()
    {
        // Emits one particle from each of the first two children; coinFx needs at least two
        // children with a ParticleSystem.
        coinFx.transform.GetChild(0).GetComponent<ParticleSystem>().Emit(1);
        coinFx.transform.GetChild(1).GetComponent<ParticleSystem>().Emit(1);
    }

    public void CollectMana()
    {
        // Same pattern with three children, one particle each.
        manaFX.transform.GetChild(0).GetComponent<ParticleSystem>().Emit(1);
        manaFX.transform.GetChild(1).GetComponent<ParticleSystem>().Emit(1);
        manaFX.transform.GetChild(2).GetComponent<ParticleSystem>().Emit(1);
    }

    public void ShowDash(bool show)
    {
        startDashFX.SetActive(show);
    }

    public void ShowShield(bool show)
    {
        shieldFX.SetActive(show);
    }

    public void ShowReviveInv(bool show)
    {
        reviveFX.SetActive(show);
    }

    public void ShieldEnd()
    {
        shieldEndFX.SetActive(true);
        // The end effect hides itself 1 s later through AutoDisable.
        StartCoroutine(AutoDisable(shieldEndFX, 1f));
    }

    public void MuraSlashActivate(bool activate)
    {
        muraVFX.SetActive(activate);
        // Clear removes particles already alive, so a toggle starts with no leftover slashes on
        // screen.
        StopAllParticle(muraSlicePS);
    }

    public void MuraSlash()
    {
        EmitAllParticle(muraSlicePS);
    }

    private IEnumerator AutoDisable(GameObject obj, float delay)
    {
        yield return new WaitForSeconds(delay);
        obj.SetActive(false);
    }

    public void CharlesThrowDynamite()
    {
        EmitAllParticle(charlesPS);
    }

    public void MuraSlashHurt(Vector3 position)
    {
        // A new instance per hit, placed at the given point and destroyed 2 s later, so
        // overlapping hits each get their own effect.
        GameObject sfx = Instantiate(muraHurtFXPrefab);
        sfx.transform.position = position;

        Destroy(sfx, 2f);
    }

    private void EmitAllParticle(ParticleSystem[] pss)
    {
        // Each system gets exactly one particle per call, so one call gives one burst whatever the
        // systems' own emission settings.
        foreach (var item in pss)
        {
            item.Emit(1);
        }
    }

    private void StopAllParticle(ParticleSystem[] pss)
    {
        foreach (var item in pss)
        {
            item.Clear();
        }
    }

    public void CreateObstacleHitFx(Vector3 loc)
    {
        GameObject sfx = Instantiate(obstacleHitFXPrefab);
        sfx.transform.position = loc;

        Destroy(sfx, 2f);
    }
}
