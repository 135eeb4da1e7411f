/*
 * Bob's skill is armed by StartCastSequence, which sets cat.BobSkill and shows the aura VFX, and
 * it ends on the first valid collision. That hit reports the skill finished, plays ClipSkill and
 * swaps the aura for the hit VFX. A coroutine hides the hit VFX one second later. EndCastSequence
 * disarms the skill without any effects.
 */
using System.Collections;
using UnityEngine;

public class BobSkill : MonoBehaviour, IHeroSkillCtrl {

    bool skillActive = false;

    CatController cat;

	// Use this for initialization
	void Start () {
        cat = GetComponent<CatController>();
	}

    public void CanCast()
    {
     
    }

    public void EndCastSequence()
    {
        skillActive = false;
        cat.BobSkill = false;
    }

    public void Normalize()
    {
       
    }

    private void OnTriggerEnter(Collider other)
    {
        // skillActive is cleared before anything else, so only the first qualifying trigger ends
        // the skill.
        if(skillActive && CollisionValid(other.tag))
        {
            skillActive = false;
            cat.GetCurrentGameplay().OnSkillFinished();
            cat.anim.Play("ClipSkill");
            GameplayManager.Instance.GetGameplay().GetVFX().bobHitVFX.SetActive(true);
            GameplayManager.Instance.GetGameplay().GetVFX().bobVFX.SetActive(false);
            StartCoroutine(DisableFX());
            cat.BobSkill = false;
        }
    }

    bool CollisionValid(string tag)
    {
        // Slideable obstacles and enemies count only when the hero is not sliding; for example a
        // Slideable hit mid-slide returns false and the skill stays armed.
        return tag.Equals("EnemyNormal") || tag.Equals("Obstacle") || (tag.Equals("Slideable") && !cat.IsSliding()) || (tag.Equals("EnemySlideable") && !cat.IsSliding());
    }

    IEnumerator DisableFX()
    {
        yield return new WaitForSeconds(1f);
        GameplayManager.Instance.GetGameplay().GetVFX().bobHitVFX.SetActive(false);
    }

    public void StartCastSequence()
    {
        skillActive = true;
        cat.BobSkill = true;
        GameplayManager.Instance.GetGameplay().GetVFX().bobVFX.SetActive(true);
        // The hit VFX is switched off at cast start so one left over from an earlier hit does not
        // show beside the aura.
        GameplayManager.Instance.GetGameplay().GetVFX().bobHitVFX.SetActive(false);
    }

    bool IHeroSkillCtrl.IsSkillActive()
    {
        return skillActive;
    }
}
