/*
 * Positions one pooled obstacle across the three lanes and tracks which lanes it blocks. LaneInfo
 * places it by calling DontBlock for cliff lanes or RandomizePosition for other lanes, then
 * RandomizeRotationAndScale and ShowObstacle. The position setters keep transform x and blockedPos
 * in step. LaneInfo reads blockedPos through GetBlockedPosition to decide whether coins or
 * power-ups may go in a lane. HideObstacle clears the in-use flags and parks the object below the
 * level so the pool can hand it out again.
 */
using UnityEngine;

public class ObstacleInfo : MonoBehaviour
{
    public ObstacleType obsType;
    public BlueprintTheme obsTheme;
    public bool isJumpable;
    public bool isInUse;
    public bool isValid;
    /// <summary>
    /// Lane width of the obstacle; sizes 1 and 2 have placement logic here, and LaneInfo treats
    /// size 3 as blocking every lane.
    /// </summary>
    public int obsSize = 1;

    /// <summary>
    /// Flag combination of blocked lanes; a medium obstacle stores two flags, such as Left | Mid,
    /// so LaneInfo tests it with (blocked &amp; pos) == pos.
    /// </summary>
    private LanePosition blockedPos;
    public BoxCollider[] col;
    

    public bool IsType(ObstacleType obs)
    {
        return obs == obsType;
    }

    public LanePosition GetBlockedPosition()
    {
        return blockedPos;
    }

    /// <summary>
    /// Each theme use different rotations.
    /// </summary>
    public void RandomizeRotationAndScale()
    {
        // Only size 2 gets the shifted flip; any other size is turned 180 degrees in place, half
        // the time.
        switch (obsSize)
        {
            case 2:
                if (Chance50())
                {
                    RotateMediumObstacle();
                }
                break;
            default:
                if (Chance50())
                {
                    transform.Rotate(new Vector3(0, 180f, 0));
                }
                break;
        }
    }

    void RotateMediumObstacle()
    {
        // LaneInfo calls this after positioning, so a medium obstacle at x 2 ends at x 0 once
        // flipped, while blockedPos is left as it was.
        transform.Rotate(new Vector3(0, 180f, 0));
        transform.position -= new Vector3(2, 0, 0);
    }

    public float GetExtraBlockedPosition()
    {
        // Worked values: at x 0 with a rotation y of 0 the result is -1.5, otherwise 1.5; at x 2
        // it is 0.5; at any other x it is x + 1.5.
        if (transform.position.x == 0)
        {
            if (transform.rotation.y == 0)
            {
                return transform.position.x - 1.5f;
            }

            return transform.position.x + 1.5f;

        }
        else if (transform.position.x == 2)
        {
            return transform.position.x - 1.5f;
        }

        return transform.position.x + 1.5f;
    }

    public void DontBlock(LanePosition pos)
    {
        // Sizes other than 1 and 2 are left where they are.
        switch (obsSize)
        {
            case 1:
                AvoidLaneForSmallObstacle(pos);
                break;
            case 2:
                AvoidLaneForMediumObstacle(pos);
                break;
        }
    }

    /// <summary>
    /// Move the obstacle position accordingly.
    /// </summary>
    /// <param name="pos"></param>
    void AvoidLaneForSmallObstacle(LanePosition pos)
    {
        switch (pos)
        {
            case LanePosition.Left:
                SmallAvoidLeft();
                break;
            case LanePosition.Right:
                SmallAvoidRight();
                break;
            case LanePosition.Mid:
                SmallAvoidMid();
                break;
        }
    }

    void SmallAvoidLeft()
    {
        if (Chance50())
        {
            SetSmallMid();
        }
        else
        {
            SetSmallRight();
        }
    }

    void SmallAvoidMid()
    {
        if (Chance50())
        {
            SetSmallRight();
        }
        else
        {
            SetSmallLeft();
        }
    }

    void SmallAvoidRight()
    {
        if (Chance50())
        {
            SetSmallLeft();
        }
        else
        {
            SetSmallMid();
        }
    }

    void AvoidLaneForMediumObstacle(LanePosition pos)
    {
        // A Mid gap has no case, so position and blockedPos stay unchanged; LaneInfo only asks for
        // size 2 on cliff lanes whose gap is a side lane.
        switch (pos)
        {
            case LanePosition.Left:
                SetMediumRight();
                break;
            case LanePosition.Right:
                SetMediumLeft();
                break;
        }
    }

    /// <summary>
    /// Move obstacle to random position depending on size.
    /// </summary>
    public void RandomizePosition()
    {
        switch (obsSize)
        {
            case 1:
                SmallObsRandomizeBlock();
                break;
            case 2:
                MediumObsRandomizeBlock();
                break;
        }
    }

    void SmallObsRandomizeBlock()
    {
        // Range with int bounds excludes 3, giving 0, 1 or 2 with equal odds.
        switch (UnityEngine.Random.Range(0, 3))
        {
            case 0:
                SetSmallLeft();
                break;
            case 1:
                SetSmallMid();
                break;
            case 2:
                SetSmallRight();
                break;
        }
    }

    void MediumObsRandomizeBlock()
    {
        if (Chance50())
        {
            AvoidLaneForMediumObstacle(LanePosition.Left);
        }
        else
        {
            AvoidLaneForMediumObstacle(LanePosition.Right);
        }
    }

    #region Events
    /// <summary>
    /// used to ensure an obstacle is valid, it is turned on as well.
    /// </summary>
    public void ShowObstacle()
    {
        // LaneInfo.SetNewPosition only moves obstacles that have both of these flags set.
        isInUse = true;
        isValid = true;

        foreach(var c in col)
        {
            c.enabled = true;
        }
    }

    public void HideObstacle()
    {
        isInUse = false;
        isValid = false;

        CleanObstacle();
    }

    public void HideCollider()
    {
        foreach (var c in col)
        {
            c.enabled = false;
        }
    }

    /// <summary>
    /// Reset obstacle info to initial state so that it can be put back in pool.
    /// </summary>
    public void CleanObstacle()
    {
        // The last position assignment is the one that holds, so the obstacle ends at (0, -20, 0)
        // with identity rotation and its colliders off.
        HideCollider();

        isValid = false;
        transform.position = Vector3.zero;
        transform.rotation = Quaternion.identity;
        transform.position = new Vector3(0, -20f, 0);
    }

    #endregion
    public void SetToBlock(LanePosition pos)
    {
        switch (obsSize)
        {
            case 1:
                break;
            case 2:
                break;
        }
    }

    void SmallObstacleBlock(LanePosition pos)
    {
        switch (pos)
        {
            case LanePosition.Left:
                SetSmallLeft();
                break;
            case LanePosition.Mid:
                SetSmallMid();
                break;
            case LanePosition.Right:
                SetSmallRight();
                break;
        }
    }

    void MediumObstacleBlock(LanePosition pos)
    {
        switch (pos)
        {
            case LanePosition.Left:
                SetMediumLeft();
                break;
            case LanePosition.Right:
                SetMediumRight();
                break;
        }
    }

    #region SetPositions
    void SetSmallLeft()
    {
        blockedPos = LanePosition.Left;
        transform.position = new Vector3(CatController.POS_LEFT, transform.position.y, transform.position.z);
    }

    void SetSmallMid()
    {
        blockedPos = LanePosition.Mid;
        transform.position = new Vector3(CatController.POS_MID, transform.position.y, transform.position.z);
    }

    void SetSmallRight()
    {
        blockedPos = LanePosition.Right;
        transform.position = new Vector3(CatController.POS_RIGHT, transform.position.y, transform.position.z);
    }

    void SetMediumRight()
    {
        // Medium placement uses the fixed x 2 for Right | Mid and x 0 for Left | Mid instead of
        // the cat lane constants.
        blockedPos = LanePosition.Right | LanePosition.Mid;
        transform.position = new Vector3(2f, transform.position.y, transform.position.z);
    }

    void SetMediumLeft()
    {
        blockedPos = LanePosition.Left | LanePosition.Mid;
        transform.position = new Vector3(0f, transform.position.y, transform.position.z);
    }

    #endregion
    bool Chance50()
    {
        // Range(0, 2) returns 0 or 1, so this is true half the time.
        return UnityEngine.Random.Range(0, 2) == 1;
    }
}
