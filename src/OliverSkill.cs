/*
 * Oliver's skill only toggles Oliver's VFX. StartCastSequence shows it, and EndCastSequence hides
 * it and, one second later, plays the landing sound and run FX. IsSkillActive always returns
 * false.
 */
using UnityEngine;

public class OliverSkill : MonoBehaviour, IHeroSkillCtrl {

    public void CanCast()
    {
      
    }

    public void EndCastSequence()
    {
        GameplayManager.Instance.GetGameplay().GetVFX().oliverVFX.SetActive(false);
        // Invoke finds the method by name, so renaming PlayLandingSFX without this string drops
        // the landing step.
        Invoke("PlayLandingSFX",1f);
    }

    public bool IsSkillActive()
    {
        return false;
    }

    public void Normalize()
    {
        
    }

    public void StartCastSequence()
    {
     
        GameplayManager.Instance.GetGameplay().GetVFX().oliverVFX.SetActive(true);
    }

    public void PlaySkillRollingSFX()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFXRepeatedly(SFX.oliverskill_air);

    }

    void PlayLandingSFX()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.oliverskill_landing);
        GameplayManager.Instance.GetGameplay().GetVFX().ShowRunFx();

    }
}
