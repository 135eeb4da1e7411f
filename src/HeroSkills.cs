/// <summary>
/// Turns a hero's SkillData into the controller's active-skill delegate. GetHeroSkill stores the
/// skill in a static field and returns one of the static methods chosen by skill_type, or null for
/// any other type. Each skill method checks whether it can start and returns false to refuse.
/// Otherwise it starts a coroutine on the gameplay object that applies the effect, waits for
/// Gameplay.SkillActiveDistance, calls OnSkillFinished, and undoes the effect. Oliver, Noir and
/// Hana read the shared static field, so they see the skill from the most recent GetHeroSkill call;
/// Charles and Mura ask the controller.
/// </summary>
public class HeroSkills
{
    private static SkillData skillData;

    public static CatController.DelActiveSkill GetHeroSkill(SkillData skill)
    {
        skillData = skill;

        switch(skill.skill_type)
        {
            case SkillType.Oliver: return OliverSkill;
            case SkillType.Bob: return BobSkill;
            case SkillType.Noir: return NoirSkill;
            case SkillType.Charles: return CharlesSkill;
            case SkillType.Hana: return HanaSkill;
            case SkillType.Hugo: return HugoSkill;
            case SkillType.Mura: return MuraSkill;
        }
        return null;
    }

    static bool OliverSkill(CatController cat)
    {
        // Oliver's skill starts only while the hero is at or below height 0, meaning on the
        // ground.
        if (cat.transform.position.y > 0f || cat.UnableToUseSkill)
            return false;
            
        cat.GetCurrentGameplay().StartCoroutine(OliverFlying(cat));
        AudioManager.Instance.PlaySFX(SFX.oliverskill_startjump);
        Analytic.Instance.SendUseItems(AnalyticType.use_hero_skill, Config.heroes_id[(int)HeroName.OLIVER]);
		return true;
    }

    static System.Collections.IEnumerator OliverFlying(CatController cat)
    {
        cat.GetSkillControl().StartCastSequence();

        cat.GodMode = true;
        cat.anim.SetBool("UseSkill", true);
        // The original jump height and gravity are saved so they can be put back once the flight
        // distance is covered.
        float tempHeight = cat.jumpHeight;
        float tempGravity = cat.gravity;
        cat.jumpHeight = 3;
        // With gravity at 0 and upward velocity 5, the hero rises and stays up, and input is
        // locked.
        cat.gravity = 0;
        cat.SetVerticalVelocity(5);
        cat.isPlayerInputDisabled = true;
        AchievementManager.Instance.Achieve(AchievementType.OliverSkill);
        cat.GetFX().HideRunFx();

        yield return cat.GetCurrentGameplay().SkillActiveDistance(skillData.distance);
        cat.GetCurrentGameplay().OnSkillFinished();

        cat.isPlayerInputDisabled = false;
        cat.gravity = tempGravity;
        cat.GodMode = false;
        cat.anim.SetBool("UseSkill", false);
        cat.jumpHeight = tempHeight;
        cat.GetSkillControl().EndCastSequence();
    }

    static bool BobSkill(CatController cat)
    {
        // Bob's skill is refused while a shield is already up.
        if (cat.GetCurrentGameplay().IsShielded() || cat.UnableToUseSkill)
            return false;

        UIManager.Instance.GamePlayUI.SkillUsed();
        AudioManager.Instance.PlaySFX(SFX.activate_shield);
        AchievementManager.Instance.Achieve(AchievementType.BobSkill);
        cat.GetSkillControl().StartCastSequence();
		Analytic.Instance.SendUseItems(AnalyticType.use_hero_skill, Config.heroes_id[(int)HeroName.BOB]);
		return true;
    }

    static bool NoirSkill(CatController cat)
    {
        // Noir, Charles and Mura all refuse while the skill controller reports an active skill.
        if (cat.GetSkillControl().IsSkillActive() || cat.UnableToUseSkill)
            return false;

        cat.GetCurrentGameplay().StartCoroutine(NoirDurationEffect(cat));
        AchievementManager.Instance.Achieve(AchievementType.NoirSkill);
        AudioManager.Instance.PlaySFX(SFX.noirskill_on);
		Analytic.Instance.SendUseItems(AnalyticType.use_hero_skill, Config.heroes_id[(int)HeroName.NOIR]);
		return true;
    }

    static System.Collections.IEnumerator NoirDurationEffect(CatController cat)
    {

        // Only enemies that are children of the obstacle holder at this moment are slowed to a
        // tenth of their animation speed.
        EnemyInfo[] enemiesInfo = WorldObjectPool.Instance.obstaclesHolder.GetComponentsInChildren<EnemyInfo>();

        float slowedAnimationSpeed = 0.1f;

        foreach (EnemyInfo enemy in enemiesInfo)
        {
            enemy.SetAnimationSpeed(slowedAnimationSpeed);
        }

        cat.GetSkillControl().StartCastSequence();

        for (int i = 0; i < 3; i++)
        {
            // The hero slows in three 1 s steps: 14 - (0 + 4) = 10, then 9, then 8. The skill
            // distance is counted only after these steps.
            cat.SetMovementSpeed(14 - (i + 4));
            yield return new UnityEngine.WaitForSeconds(1);
        }
        yield return 0;
        
        yield return cat.GetCurrentGameplay().SkillActiveDistance(skillData.distance);
        cat.GetCurrentGameplay().OnSkillFinished();

        // Enemy animation speed and hero speed return to normal when the distance is done.
        ResetSpeedEnemy();
        cat.SetMovementSpeed(Config.normalSpeed);
        cat.GetSkillControl().EndCastSequence();
        AudioManager.Instance.PlaySFX(SFX.noirskill_off);
    }

    public static void ResetSpeedEnemy()
    {
        // Sets the animation speed of every enemy under the obstacle holder back to 1;
        // Gameplay.StopGame also calls this.
        EnemyInfo[] enemiesInfo = WorldObjectPool.Instance.obstaclesHolder.GetComponentsInChildren<EnemyInfo>();

        foreach (EnemyInfo enemy in enemiesInfo)
        {
            enemy.SetAnimationSpeed(1);
        }
    }

    static bool HanaSkill(CatController cat)
    {
        // Always refusing means the Hana skill never starts, and Gameplay keeps the player's mana.
        return false;
    }

    static System.Collections.IEnumerator HanaDurationFx(CatController cat)
    {
        cat.GodMode = true;
        cat.isPlayerInputDisabled = true;
        // The speed is multiplied and later divided by the same factor, which brings it back to
        // the value it had before.
        cat.MultiplyMovementSpeed(skillData.speed_multiplier);

        yield return cat.GetCurrentGameplay().SkillActiveDistance(skillData.distance);

        cat.GodMode = false;
        cat.isPlayerInputDisabled = false;
        cat.DivideMovementSpeed(skillData.speed_multiplier);
    }

    static bool HugoSkill(CatController cat)
    {
        // The active Hugo effect object is the check that blocks a second use.
        if (cat.GetFX().hugoVFX.activeInHierarchy || cat.UnableToUseSkill)
        {
            return false;
        }

        cat.GetCurrentGameplay().StartCoroutine(HugoDurationEffect(cat));
		Analytic.Instance.SendUseItems(AnalyticType.use_hero_skill, Config.heroes_id[(int)HeroName.HUGO]);
		return true;
    }

    static System.Collections.IEnumerator HugoDurationEffect(CatController cat)
    {
        cat.GetFX().hugoVFX.SetActive(true);
        // Coins count double while the skill is active; the multiplier goes back to 1 before
        // OnSkillFinished.
        cat.GetCurrentGameplay().SetCoinMultiplier(2);
        AchievementManager.Instance.Achieve(AchievementType.HugoSkill);
        AudioManager.Instance.PlaySFX(SFX.hugoskill_on);
        yield return cat.GetCurrentGameplay().SkillActiveDistance(skillData.distance);
        cat.GetCurrentGameplay().SetCoinMultiplier(1);
        cat.GetCurrentGameplay().OnSkillFinished();
        cat.GetFX().hugoVFX.SetActive(false);
        AudioManager.Instance.PlaySFX(SFX.hugoskill_off);
    }

    static bool CharlesSkill(CatController cat)
    {
        if (cat.GetSkillControl().IsSkillActive() || cat.UnableToUseSkill)
            return false;

        cat.GetSkillControl().StartCastSequence();
        AchievementManager.Instance.Achieve(AchievementType.CharlesSkill);
        cat.GetCurrentGameplay().StartCoroutine(CharlesSkillDuration(cat));

		Analytic.Instance.SendUseItems(AnalyticType.use_hero_skill, Config.heroes_id[(int)HeroName.CHARLES]);
		return true;
    }

    static System.Collections.IEnumerator CharlesSkillDuration(CatController cat)
    {
        // Charles only holds the cast sequence open for the skill's distance, read from the
        // controller.
        yield return cat.GetCurrentGameplay().SkillActiveDistance(cat.GetHeroSkill().distance);
        AudioManager.Instance.PlaySFXLong(SFX.charlesskill_off);
        cat.GetCurrentGameplay().OnSkillFinished();
        cat.GetSkillControl().EndCastSequence();
    }
    
    static bool MuraSkill(CatController cat)
    {
        if (cat.GetSkillControl().IsSkillActive() || cat.UnableToUseSkill)
            return false;

        cat.GetCurrentGameplay().StartCoroutine(MuraSkillDuration(cat));
		Analytic.Instance.SendUseItems(AnalyticType.use_hero_skill, Config.heroes_id[(int)HeroName.MURA]);
		return true;
    }

    static System.Collections.IEnumerator MuraSkillDuration(CatController cat)
    {
        // Enemy killing and enemy invulnerability stay on for the skill's distance and are
        // switched off in reverse order at the end.
        cat.SetKillEnemy(true);
        cat.SetInvulToEnemy(true);
        AchievementManager.Instance.Achieve(AchievementType.MuraSkill);
        AudioManager.Instance.PlaySFX(SFX.muraskill_on);
        
        cat.GetSkillControl().StartCastSequence();
        yield return cat.GetCurrentGameplay().SkillActiveDistance(cat.GetHeroSkill().distance);
        cat.GetCurrentGameplay().OnSkillFinished();
        cat.GetSkillControl().EndCastSequence();
        AudioManager.Instance.PlaySFX(SFX.muraskill_off);
        cat.SetInvulToEnemy(false);
        cat.SetKillEnemy(false);
    }
}
