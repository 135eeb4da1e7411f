/*
 * Noir's skill only tracks isActive and toggles Noir's VFX. CanCast and Normalize do nothing, so
 * any effect rests on callers reading IsSkillActive.
 */
using UnityEngine;

public class NoirSkill : MonoBehaviour, IHeroSkillCtrl {

    private bool isActive = false;

    public void CanCast()
    {
        
    }

    public void EndCastSequence()
    {
        isActive = false;
        GameplayManager.Instance.GetGameplay().GetVFX().noirVFX.SetActive(false);
    }

    public bool IsSkillActive()
    {
        return isActive;
    }

    public void Normalize()
    {
        
    }

    public void StartCastSequence()
    {
        isActive = true;
        GameplayManager.Instance.GetGameplay().GetVFX().noirVFX.SetActive(true);
    }
}
