/*
 * Mura's skill: StartCastSequence shows the slash and aura VFX and starts a coroutine. After every
 * physics step, the coroutine casts a 2-unit ray straight forward from the hero. It kills any
 * enemy hit, with sound, slash effects and the Slash animation trigger. EndCastSequence clears
 * isActive and hides the VFX, which ends the loop.
 */
using System.Collections;
using UnityEngine;

public class MuraSkill : MonoBehaviour, IHeroSkillCtrl {

    GameVFX fx;
    bool isActive = false;
    CatController cat;

    void Start () {
        if (GameplayManager.Instance.GetGameplay() != null)
        {
            fx = GameplayManager.Instance.GetGameplay().GetVFX();
        }
        cat = GetComponent<CatController>();
	}

    void IHeroSkillCtrl.CanCast()
    {
       
    }

    void IHeroSkillCtrl.EndCastSequence()
    {
        isActive = false;
        fx.muraVFXAura.SetActive(false);
        fx.MuraSlashActivate(false);
    }

    void IHeroSkillCtrl.Normalize()
    {
      
    }

    void IHeroSkillCtrl.StartCastSequence()
    {
        isActive = true;
        fx.MuraSlashActivate(true);
        fx.muraVFXAura.SetActive(true);
        StartCoroutine(ReadyToSlash());
    }

    IEnumerator ReadyToSlash()
    {
         // isActive is checked before each wait, so one more raycast runs after EndCastSequence
         // clears it.
         while(isActive)
        {
            yield return new WaitForFixedUpdate();

            RaycastHit hit;
            // The bool result is ignored; with no hit, hit.collider stays null, which the next
            // check relies on.
            Physics.Raycast(this.transform.position, Vector3.forward, out hit, 2f);
            if(hit.collider !=null)
            {
                SlashEnemy(hit.collider);
            }
        }
    }

    void SlashEnemy(Collider other)
    {
        // Only enemy tags are slashed, and other colliders on the ray are ignored. Each slashed
        // collider needs an EnemyInfo component.
        if (other.tag.Equals("EnemyNormal") || other.tag.Equals("EnemySlideable"))
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.muraskill_slice);
            fx.MuraSlash();
            fx.MuraSlashHurt(other.gameObject.transform.position);
            other.GetComponent<EnemyInfo>().OnKilled();
            cat.anim.SetTrigger("Slash");
        }
    }

    bool IHeroSkillCtrl.IsSkillActive()
    {
        return isActive;
    }
}
