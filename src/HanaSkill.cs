/*
 * Hana's skill is a substitution. CanCast arms it and makes the hero immune to enemies. While it
 * is armed, an enemy hit spends the mana and plays a poof: the hero hides, freezes and enters god
 * mode, then reappears running with smoke. Normalize undoes every change the sequence can leave
 * and stops the coroutine if it is running. EndCastSequence only hides the effects and logs the
 * skill use.
 */
using System.Collections;
using UnityEngine;

public class HanaSkill : MonoBehaviour, IHeroSkillCtrl {
    public bool isActive = false;
    CatController cat;
    Coroutine kawarimiCoroutine;

	// Use this for initialization
	void Start () {
        cat = GetComponent<CatController>();
	}

    void IHeroSkillCtrl.CanCast()
    {
        isActive = true;
        cat.SetInvulToEnemy(true);
    }

    void IHeroSkillCtrl.EndCastSequence()
    {
        HideSmokeObject();
        Analytic.Instance.SendUseItems(AnalyticType.use_hero_skill, Config.heroes_id[(int)HeroName.HANA]);
    }

    void IHeroSkillCtrl.Normalize()
    {
        isActive = false;
        // cat is only set in Start, so a Normalize before that skips the restore.
        if(cat != null)
        {
            cat.SetInvulToEnemy(false);
            cat.GodMode = false;
            cat.isPlayerInputDisabled = false;
            HideSmokeObject();
            cat.meshes.ShowAllMeshes(true);
            cat.GetFX().blobFX.SetActive(true);
            if (kawarimiCoroutine != null)
            {
                this.StopCoroutine(kawarimiCoroutine);
            }
        }
    }

    void IHeroSkillCtrl.StartCastSequence()
    {
     
    }

    private void OnTriggerEnter(Collider other)
    {
        // Any trigger while armed reports the skill finished, which only refreshes the skill UI;
        // the skill stays armed until an enemy hit substitutes and spends the mana.
        if (isActive && !cat.GetCurrentGameplay().IsShielded() && !cat.GodMode)
        {
            KawarimiEffect(other.tag);
            cat.GetCurrentGameplay().OnSkillFinished();
        }
    }

    void KawarimiEffect(string tag)
    {
        // A slideable enemy counts only when the hero is not sliding; obstacles and other tags do
        // nothing here.
        if (tag.Equals("EnemyNormal") || (tag.Equals("EnemySlideable") && !cat.IsSliding()))
        {
            GameplayManager.Instance.GetGameplay().RemoveMana();
            cat.SetInvulToEnemy(true);
            kawarimiCoroutine = StartCoroutine(KawarimiAnimation());
        }
    }

    /// <summary>
    /// Timeline after CatHitObstacle finishes: the poof is at 0 s and movement resumes at 1.5 s.
    /// The hero reappears with input back at 2 s, and the smoke is hidden and skills unlocked at
    /// 3.5 s.
    /// </summary>
    IEnumerator KawarimiAnimation()
    {
        // Input stays off until the hero reappears in ContinueRunning.
        cat.isPlayerInputDisabled = true;
        cat.GetCurrentGameplay().FreezeMovement();
        yield return cat.CatHitObstacle(false);
        AchievementManager.Instance.Achieve(AchievementType.HanaSkill, 0);

        ShowKawarimiAnimation();
        yield return new WaitForSeconds(1.5f);
        cat.GetCurrentGameplay().ContinueMovement();
        yield return new WaitForSeconds(.5f);
        ContinueRunning();
        cat.isPlayerInputDisabled = false;
        yield return new WaitForSeconds(1.5f);
        HideSmokeObject();
        cat.UnableToUseSkill = false;
    }

    void ShowKawarimiAnimation()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.hanaskill_poof_on);
        cat.GetFX().hanaHitFX.SetActive(true);
        cat.GetFX().hanaHitFX.transform.position =  transform.position;
        cat.meshes.ShowAllMeshes(false);
        cat.GetFX().blobFX.SetActive(false);
        cat.GetCurrentGameplay().FreezeMovement();
        // GodMode during the poof also stops OnTriggerEnter from starting another substitution.
        cat.GodMode = true;
    }

    void ContinueRunning()
    {
        cat.GodMode = false;
        cat.anim.Play(CatController.HERO_RUN);
        cat.GetFX().hanaSmokeFX.SetActive(true);
        cat.meshes.ShowAllMeshes(true);
        cat.GetFX().blobFX.SetActive(true);
        cat.SetInvulToEnemy(false);
    }

    void HideSmokeObject()
    {
        cat.GetFX().hanaHitFX.SetActive(false);
        cat.GetFX().hanaSmokeFX.SetActive(false);
    }

    bool IHeroSkillCtrl.IsSkillActive()
    {
        return isActive;
    }
}
