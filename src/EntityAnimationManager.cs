/*
 * Translates player animation states into Animator parameters on whichever Animator is passed in,
 * through one shared, eagerly created instance. Most states fire a trigger, but SKILL sets the
 * UseSkill bool instead, and that bool stays on until a later RUN clears it.
 */
using UnityEngine;

public sealed class EntityAnimationManager
{
    private static readonly EntityAnimationManager instance = new EntityAnimationManager();

    static EntityAnimationManager()
    {

    }

    private EntityAnimationManager()
    {
        
    }
    public static EntityAnimationManager Instance
    {
        get 
        {
            return instance;
        }
    }

    /// <summary>
    /// Parameter names are string literals and must match the Animator controller's parameters
    /// exactly; a state with no case changes nothing.
    /// </summary>
    public void SetPlayerState(Animator player, PlayerAnimationState state)
    {
        switch(state)
        {
            case PlayerAnimationState.RUN:
            // RUN is the only state that resets UseSkill, so a RUN must follow SKILL for the bool
            // to turn off; the other triggers leave it set.
            if(player.GetBool("UseSkill"))
            {
                player.SetBool("UseSkill", false);
            }
            player.SetTrigger("GoRun");
            break;
            case PlayerAnimationState.JUMP:
            player.SetTrigger("GoJump");
            break;
            case PlayerAnimationState.SKILL:
            player.SetBool("UseSkill", true);
            break;
            case PlayerAnimationState.DIE:
            player.SetTrigger("GoDie");
            break;
            case PlayerAnimationState.HIT:
            player.SetTrigger("GetHit");
            break;
            case PlayerAnimationState.RIGHT:
            player.SetTrigger("GoRight");
            break;
            case PlayerAnimationState.LEFT:
            player.SetTrigger("GoLeft");
            break;
            case PlayerAnimationState.SLIDE:
            player.SetTrigger("GoSlide");
            break;
            case PlayerAnimationState.JUMP_ROLL:
            player.SetTrigger("GoJumpRoll");
            break;
        }
    }

    public void SetEnemyState(Animator enemy, EnemyAnimationState state)
    {
        switch(state)
        {
            case EnemyAnimationState.RUN:
            break;
            case EnemyAnimationState.DIE:
            break;
        }
    }

    public enum PlayerAnimationState
    {
        RUN,
        JUMP,
        SKILL,
        DIE,
        RIGHT,
        LEFT,
        SLIDE,
        JUMP_ROLL,
        HIT
    }

    public enum EnemyAnimationState
    {
        RUN,
        DIE
    }
}
