using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A lane segment that owns the obstacles, enemies and collectibles placed on it, and moves them
/// along when it is repositioned.
/// </summary>
public class LaneInfo : MonoBehaviour
{
    public LaneType laneType;
    public LanePosition lanePos;
    public LaneSpecial laneSpecial;
    public BlueprintTheme lTheme;

    public bool isInUse;

    public BoxCollider[] col;

    List<ObstacleInfo> obstacles = new List<ObstacleInfo>();
    List<LaneItem> laneItems = new List<LaneItem>();
    List<EnemyInfo> enemyInLane = new List<EnemyInfo>();

    public void SetPosition(int zPos)
    {
        transform.localPosition = new Vector3(0, 0, zPos);
    }

    /// <summary>
    /// Update position of the lane.
    /// Update objects position that are in the lane as well.
    /// Setup for obstacle is needed.
    /// </summary>
    /// <param name="zPos"></param>
    public void SetNewPosition(int zPos)
    {
        SetPosition(zPos);

        // Only obstacles that are both in use and valid follow the lane; hidden ones stay parked
        // below the world.
        obstacles.ForEach(obs => {
            if(obs.isInUse && obs.isValid)
            {
                obs.transform.position = new Vector3(obs.transform.position.x, 0, zPos);
            }
        });

        // Items and enemies receive the lane's world z after SetPosition, so they keep their own
        // offsets along the lane.
        laneItems.ForEach(item => {
            item.UpdatePosition(transform.position.z);
        });

        enemyInLane.ForEach(ei => {
            ei.UpdatePosition(transform.position.z);
        });
    }

    // setup each lane to place obstacles before level start.
    // requires blueprint lane type to decide obstacle.
    #region  Obstacles
    public void LoadObstaclesInLine()
    {
        // Enemies only appear on primary lanes after the tutorial; there a 60% roll places an
        // obstacle and the remaining 40% an enemy.
        if(laneType == LaneType.Primary && UserDataManager.Instance.IsTutorialFinished)
        {
            // Range(0f, 1f) is inclusive of both ends, so a value of exactly 0.4 goes to the enemy
            // branch.
            if(UnityEngine.Random.Range(0f, 1f) > 0.4f)
            {
                RegisterSingleObstacle();

            }
            else
            {
                RegisterEnemyToLane();
            }
        }
        else
        {
            RegisterSingleObstacle();
        }
    }

    void RegisterSingleObstacle()
    {
        var obs = GetValidObstacle();

        if (obs != null)
        {
            // The obstacle starts at the lane's position so the later x placement keeps the lane's
            // z.
            obs.transform.position = transform.position;
            SetObstaclePosition(obs);
            obs.RandomizeRotationAndScale();
            obs.ShowObstacle();

            // Only registered obstacles are moved, hidden and checked by IsLaneBlocked, so an
            // obstacle the pool did not supply is simply skipped.
            obstacles.Add(obs);
        }
    }

    void SetObstaclePosition(ObstacleInfo obs)
    {
        // Cliff lanes already block lanePos, so the obstacle is moved to a different lane to leave
        // a way through.
        if (laneType == LaneType.Cliff || laneType == LaneType.OneCliffEnd)
        {
            obs.DontBlock(lanePos);
        }
        else if(laneType == LaneType.Primary || laneType == LaneType.CliffStart || laneType == LaneType.CliffEnd)
        {
            obs.RandomizePosition();
        }
    }

    

    // Decide obstacle according to lane type at the start.
    ObstacleInfo GetValidObstacle()
    {
        ObstacleInfo obs = null;
        // Lane types without a case, such as Bridge and Jump, get no obstacle and return null.
        switch (laneType)
        {
            case LaneType.Primary:
                obs = GetObstacleForPrimaryLane();
                break;
            case LaneType.CliffStart:
                obs = GetObstacleForPrimaryLane();
                break;
            case LaneType.CliffEnd:
                obs = GetObstacleForPrimaryLane();
                break;
            case LaneType.Cliff:
                obs = GetObstacleForCliff();
                break;
            case LaneType.OneCliffEnd:
                obs = GetObstacleForCliff();
                break;
        }

        return obs;
    }

    /// <summary>
    /// get random obstacle for primary lane (small obstacle)
    /// </summary>
    /// <returns></returns>
    ObstacleInfo GetObstacleForPrimaryLane()
    {
        // During the tutorial primary lanes stay empty, so RegisterSingleObstacle adds nothing.
        if(UserDataManager.Instance.IsTutorialFinished)
        {
            // Integer Range excludes the upper bound: 0, 1 and 2 each have a one-in-three chance.
            var randomObs = UnityEngine.Random.Range(0, 3);
            if (randomObs == 0)
            {
                return WorldObjectPool.Instance.GetObstacle(ObstacleType.Collider, lTheme);
            }
            else if (randomObs == 1)
            {
                return WorldObjectPool.Instance.GetObstacle(ObstacleType.Jumpable, lTheme);
            }
            else
            {
                return WorldObjectPool.Instance.GetObstacle(ObstacleType.Slide, lTheme);
            }
        }

        return null;
    }

    /// <summary>
    /// get random obstacle for cliff lane
    /// </summary>
    /// <returns></returns>
    ObstacleInfo GetObstacleForCliff()
    {
        // Collider or slide at 50% each, with obstacle size 2 only possible when the gap is at a
        // side lane.
        int i = UnityEngine.Random.Range(0, 2);
        int obsSize = 1;
        // A size 2 obstacle covers Left+Mid or Mid+Right, which with a cliff at Mid would leave no
        // open lane.
        if(lanePos != LanePosition.Mid)
        {
            obsSize = UnityEngine.Random.Range(1, 3);
        }

        if(i == 0)
        {
            return WorldObjectPool.Instance.GetObstacle(ObstacleType.Collider, obsSize, lTheme);
        }

        return WorldObjectPool.Instance.GetObstacle(ObstacleType.Slide, 1, lTheme);
    }

    void HideAllObstacles()
    {
        obstacles.ForEach(obs => {
            obs.HideObstacle();
        });

        obstacles.Clear();
    }
    #endregion

    /// <summary>
    /// hide all the enemies in the lane.
    /// </summary>
    void HideAllEnemies()
    {
        enemyInLane.ForEach(ei => {
            ei.Activate(false);
        });

        enemyInLane.Clear();
    }

    /// <summary>
    /// place a random enemy in the lane.
    /// </summary>
    void RegisterEnemyToLane()
    {
        var enemy = GetRandomEnemy();

        if (enemy != null)
        {
            enemy.SetPosition(transform.position.z);
            enemy.Activate(true);

            enemyInLane.Add(enemy);
        }
    }

    // get random enemy.
    // for now it is required enough enemy object in pool.
    // so if there are no enemy left for one enemy type, placing enemy will be force to stop
    // in that lane. 
    EnemyInfo GetRandomEnemy()
    {
        // Range(0, 4) gives 0 to 3, so the default case is never reached unless totalEnemy
        // changes.
        int totalEnemy = 4;
        var enemy = UnityEngine.Random.Range(0, totalEnemy);
        switch (enemy)
        {
            case 0:
                return WorldObjectPool.Instance.GetPeasant();
            case 1:
                return WorldObjectPool.Instance.GetTanker();
            case 2:
                return WorldObjectPool.Instance.GetKnight();
            case 3:
                return WorldObjectPool.Instance.GetMole();
            default:
                return WorldObjectPool.Instance.GetPeasant();
        }
    }

    /// <summary>
    /// Add single, or a column of coin to the lane, and setup position accordingly.
    /// </summary>
    #region Lane Items
    public void LoadLaneItems()
    {
        if(UserDataManager.Instance.IsTutorialFinished)
        {
            // Coins go to the first unblocked lane, checked in the order Mid, Left, Right; if all
            // three are blocked nothing is added.
            if (!IsLaneBlocked(LanePosition.Mid))
            {
                // A column of 6 coins at indices 0 to 5, which is within the index limit of 8 in
                // AddCoinToLane.
                AddCoinsToLane(LanePosition.Mid, 6);
                // The power-up is always tried on a different lane than the coins, so the two
                // never overlap.
                if (UnityEngine.Random.Range(0f, 1f) > 0.5)
                {
                    AddPowerUp(LanePosition.Left);
                }
                else
                {
                    AddPowerUp(LanePosition.Right);
                }
            }
            else if (!IsLaneBlocked(LanePosition.Left))
            {
                AddCoinsToLane(LanePosition.Left, 6);
                AddPowerUp(LanePosition.Right);
            }
            else if (!IsLaneBlocked(LanePosition.Right))
            {
                AddCoinsToLane(LanePosition.Right, 6);
                AddPowerUp(LanePosition.Left);
            }
        }
        
    }

    /// <summary>
    /// Chance to add powerup in a lane.
    /// </summary>
    /// <param name="pos"></param>
    void AddPowerUp(LanePosition pos)
    {
        // 40% chance to try at all, then 40% magnet and 60% shield: about 16% magnet and 24%
        // shield overall.
        if (UnityEngine.Random.Range(0f, 1f) > 0.6f)
        {
            if (!IsLaneBlocked(pos))
            {
                if (UnityEngine.Random.Range(0f, 1f) > 0.6f)
                {
                    AddMagnet(pos);
                }
                else
                {
                    AddShield(pos);
                }
            }
        }
    }

    /// <summary>
    /// add magnet to the lane and setup position accordingly.
    /// </summary>
    /// <param name="pos"></param>
    void AddMagnet(LanePosition pos)
    {
        var powerup = WorldObjectPool.Instance.GetPowerUp(LaneItemType.Magnet);
        if (powerup != null)
        {
            // Index 4 gives a zero offset, so the power-up sits at the lane's own z.
            powerup.SetPosition(pos, 4, transform.position.z);
            powerup.Activate(true);

            laneItems.Add(powerup);
        }
    }

    /// <summary>
    /// add shield to the lane and setup position accordingly.
    /// </summary>
    /// <param name="pos"></param>
    void AddShield(LanePosition pos)
    {
        var powerup = WorldObjectPool.Instance.GetPowerUp(LaneItemType.Shield);
        if (powerup != null)
        {
            powerup.SetPosition(pos, 4, transform.position.z);
            powerup.Activate(true);

            laneItems.Add(powerup);
        }
    }

    void AddCoinsToLane(LanePosition pos, int totalCoin)
    {
        for (int i = 0; i < totalCoin; i++)
        {
            LaneItem coin;
            // the fourth item in the column is a mana orb
            if(i == 3)
            {
                coin = WorldObjectPool.Instance.GetManaOrb();
            }
            else
            {
                coin = WorldObjectPool.Instance.GetCoin();
            }
            

            // A pool that has run dry returns null and leaves a gap in the column instead of
            // stopping it.
            if(coin != null)
            {
                AddCoinToLane(pos, i, coin);
            }
        }
    }

    void AddCoinToLane(LanePosition pos, int index, LaneItem coin)
    {
        // Indices above 8 are ignored; offsets are index - 4, so the allowed range keeps items
        // between z-4 and z+4.
        if (index > 8)
            return;

        coin.SetPosition(pos, index, transform.position.z);
        
        coin.Activate(true);
        laneItems.Add(coin);
    }

    public void HideAllItems()
    {
        laneItems.ForEach(item => { 
            item.Activate(false);
        });

        laneItems.Clear();
    }

    /// <summary>
    /// check if lane is available for add power coin or magnet along side
    /// with the coins. Player must force move in the lane as opposed to just jumping though.
    /// so obstacles must not trigger the activation.
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    bool IsLaneBlocked(LanePosition pos)
    {
        if(laneType == LaneType.Cliff || laneType == LaneType.OneCliffEnd)
        {
            // A cliff lane's own lanePos is the hole.
            if(pos == lanePos)
            {
                return true;
            }
        }

        if(laneType == LaneType.Bridge)
        {
            // On a bridge, every lane except the bridge's own is blocked.
            if(lanePos != pos)
                return true;
        }

        if(laneType == LaneType.Jump)
        {
            return true;
        }

        foreach(var o in obstacles)
        {
            // LanePosition is used as flags, so a medium obstacle blocking Left|Mid blocks both;
            // size 3 blocks every lane.
            if((o.GetBlockedPosition() & pos) == pos || o.obsSize == 3)
            {
                return true;
            }
        }

        return false;
    }
    #endregion
    public void ActivateMagnet()
    {
        laneItems.ForEach(item => {
            item.ActivateMagnet();
        });
    }

    #region Lane State
    // Activate the lane at level start.
    public void ActivateLane()
    {
        isInUse = true;

        // Raised 20 units up when activated; this is relative, so calling it twice adds 40.
        transform.position += new Vector3(0, 20f, 0);
        foreach(var c in col)
        {
            c.enabled = true;
        }
    }

    /// <summary>
    /// Inactivate lane at level restart.
    /// </summary>
    public void HideLane()
    {
        isInUse = false;

        HideAllObstacles();
        HideAllItems();
        HideAllEnemies();

        // Parked behind the start, out of view, until the lane is reused.
        transform.position = new Vector3(0f, 0f, -30);
        foreach(var c in col)
        {
            c.enabled = false;
        }
    }

    /// <summary>
    /// Check if lanes are valid for blueprint.
    /// </summary>
    /// <param name="lb"></param>
    /// <returns></returns>
    public bool CheckValidLane(LaneBlueprint lb)
    {
        return (laneType == lb.lType)
                && (lTheme == lb.lTheme)
                && (lanePos == lb.lPos) 
                && (((int)laneSpecial & lb.lSpec) == lb.lSpec) 
                && (!isInUse);
    }
    #endregion
}
