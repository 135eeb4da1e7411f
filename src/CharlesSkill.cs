/*
 * Charles's skill: CanCast and Normalize show and hide the bomb prop. StartCastSequence plays the
 * skill sound, shows the aura VFX and starts a polling coroutine, and EndCastSequence stops it and
 * hides the VFX. Every 0.1 seconds the coroutine takes the pool's in-use obstacles, picks the
 * first one ahead of the player within minDistanceToDestroy, and throws a pooled dynamite at it.
 * At most one throw happens per poll.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharlesSkill : MonoBehaviour, IHeroSkillCtrl {

    /// <summary>
    /// Min distance obstacle to destroy
    /// </summary>
    public int minDistanceToDestroy = 15;

    List<ObstacleInfo> obstaclesInUse;
    bool isDestroyObstacleActive = false;
        
    public GameObject bomb;
    GameVFX fx;
    Coroutine throwingBomb;

    private void Start()
    {
        obstaclesInUse = new List<ObstacleInfo>();
        // fx is only set when a gameplay exists at Start, and the cast methods dereference it, so
        // they need that gameplay to have been present.
        if (GameplayManager.Instance.GetGameplay() != null)
        {
            fx = GameplayManager.Instance.GetGameplay().GetVFX();
        }
    }

    #region ISkill

    void IHeroSkillCtrl.CanCast()
    {
        if(!bomb.activeInHierarchy)
        {
            bomb.SetActive(true);
        }
    }

    void IHeroSkillCtrl.EndCastSequence()
    {
        isDestroyObstacleActive = false;
        if (throwingBomb != null)
        {
            StopCoroutine(throwingBomb);
        }
        fx.charlesVFX.SetActive(false);
    }

    void IHeroSkillCtrl.Normalize()
    {
        if (bomb.activeInHierarchy)
        {
            bomb.SetActive(false);
        }
    }

    void IHeroSkillCtrl.StartCastSequence()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFXLong(SFX.charlesskill_on);
        isDestroyObstacleActive = true;
        throwingBomb = StartCoroutine(DestroyObstacles());
        fx.charlesVFX.SetActive(true);
    }

    #endregion
    IEnumerator DestroyObstacles()
    {
        while(isDestroyObstacleActive)
        {
            obstaclesInUse = SingletonMonoBehaviour<WorldObjectPool>.Instance.GetInUseObstacles();
            int count = obstaclesInUse.Count;
            // -1 means no target was found on this pass.
            int idxToDestroy = -1;

            for (int i = 0; i < count; ++i)
            {
                // Obstacles with no colliders, or whose first collider is disabled, are not
                // candidates.
                if(obstaclesInUse[i].col.Length >0 && obstaclesInUse[i].col[0].enabled)
                {
                    Vector3 playerPos = SingletonMonoBehaviour<Gameplay>.Instance.GetCatPosition();
                    Vector3 obstaclePos = obstaclesInUse[i].transform.position;
                    // A signed z gap: obstacles already behind the player are left alone.
                    float obDist = obstaclePos.z - playerPos.z;
                    // Example: with minDistanceToDestroy 15 and the player at z 100, an obstacle
                    // at z 110 (gap 10) is chosen. One at z 118 (gap 18) or z 95 (gap -5) is not.
                    if (obDist > 0 && obDist < minDistanceToDestroy )
                    {
                        idxToDestroy = i;
                        break;
                    }
                }
            }


            if (idxToDestroy > -1)
            {
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.charles_throw);
                fx.CharlesThrowDynamite();
                SingletonMonoBehaviour<WorldObjectPool>.Instance.GetDynamite().SetTarget(GameplayManager.Instance.GetGameplay().GetCatPosition(), obstaclesInUse[idxToDestroy]);
            }

            // Polling every 0.1 s also caps throws at ten per second.
            yield return new WaitForSeconds(0.1f);
        }

    }

    public bool IsSkillActive()
    {
        return isDestroyObstacleActive;
    }
}
