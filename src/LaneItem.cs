using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// item like coin, mana, power ups, these items are place in lane to be collected.
public class LaneItem : MonoBehaviour
{
    public LaneItemType itemType;
    public bool released; // not in use.
    public bool magnetable;

    private bool magnetized;
    private bool isHidden;
    private int offset;

    public BoxCollider col;

    /// <summary>
    /// set up position according to item placement in lane.
    /// Coin item use an index to set up collumn.
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="index"></param>
    /// <param name="zPos"></param>
    public void SetPosition(LanePosition pos, int index, float zPos)
    {
        // Offset index - 4 centres a column: index 0 is 4 units before the lane's z, index 8 is 4
        // after.
        transform.localPosition = new Vector3(GetLaneXCoordinates(pos), 0, zPos + (index - 4));
        offset = index - 4;
    }

    public void Activate(bool activate)
    {
        released = !activate;
        col.enabled = activate;
        isHidden = false;

        // Items spawned while a magnet is running are pulled in right away.
        if(activate && IsMagnetActive())
        {
            ActivateMagnet();
        }

        if(!activate)
        {
            HideItem();
        }
    }

    /// <summary>
    /// Set update position; called when camera is moving.
    /// </summary>
    /// <param name="zPos"></param>
    public void UpdatePosition(float zPos)
    {
        if (!isHidden)
        {
            // Uses world x as local x; this assumes the item's parent has no x offset.
            transform.localPosition = new Vector3(transform.position.x, 0, zPos + offset);
        }
    }

    public bool IsAvailable()
    {
        return released;
    }

    public void HideItem()
    {
        col.enabled = false;
        isHidden = true;
        // Parked off-screen and kept out of lane updates while isHidden is set.
        transform.position = new Vector3(0, 0, -20f);
    }

    /// <summary>
    /// Hides collectible when cat get into the object.
    /// Send event to gameplay if it is power up.
    /// </summary>
    /// <param name="other"></param>
    public void OnTriggerEnter(Collider other)
    {
        HideItem();
        if (itemType == LaneItemType.Magnet)
        {
            GameplayManager.Instance.GetGameplay().PickupMagnet();
        }

        if(itemType == LaneItemType.Shield)
        {
            GameplayManager.Instance.GetGameplay().PickupShield();
        }
    }

    float GetLaneXCoordinates(LanePosition pos)
    {
        switch (pos)
        {
            case LanePosition.Left:
                return CatController.POS_LEFT;
            case LanePosition.Mid:
                return CatController.POS_MID;
            case LanePosition.Right:
                return CatController.POS_RIGHT;
            default:
                return 0f;
        }
    }

    #region Magnet
    public void ActivateMagnet()
    {
        if (magnetable && !released)
        {
            StartCoroutine(Magnetized());
        }
    }

    IEnumerator Magnetized()
    {
        // The collider is off while the item is pulled, so collecting happens by distance instead
        // of by trigger.
        col.enabled = false;
        magnetized = true;
        while (IsMagnetActive())
        {
            var distance = Vector3.Distance(transform.position, GameplayManager.Instance.GetGameplay().GetCatPosition());
            // Within 1 unit it counts as a coin pickup even for a magnetable power-up; between 1
            // and 5 it moves 20% of the gap each physics step.
            if (distance < 1f)
            {
                GameplayManager.Instance.GetGameplay().PickupCoin();
                HideItem();
                break;
            }
            else if (distance < 5f)
            {
                transform.position = Vector3.Lerp(transform.position, GameplayManager.Instance.GetGameplay().GetCatPosition(), 0.2f);
            }

            yield return new WaitForFixedUpdate();
        }

        magnetized = false;
        // Restores the collider only if the item was not collected or hidden during the pull.
        col.enabled = !isHidden;
    }

    bool IsMagnetActive()
    {
        return GameplayManager.Instance.GetGameplay().IsMagnetActive();
    }
    #endregion
}
