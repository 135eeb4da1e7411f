/*
 * Builds the boost-item lists on first use and refreshes them afterwards. Revive and StartDash
 * boosts go into the passive container with no selection handling. Every other type becomes a
 * toggle in the active container. A selected toggle passes its sprite through OnSelectedItem to
 * the listener set with SetSelectedItemListener.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemList : MonoBehaviour
{
    public PrepareBoostItemUI prefab;
    public PrepareBoostItemUI prefabpassive;

    public ToggleGroup toggleGroup;

    public Transform container;
    public Transform pasiveItemContainer;

    private Action<Sprite> OnBoostItemSelected;

    private List<PrepareBoostItemUI> loadedItems = new List<PrepareBoostItemUI>();

    public void UpdateList()
    {
        BoostData[] allBoostData = SingletonMonoBehaviour<DataManager>.Instance.LoadAllBoostData();

        // The active container is expected to hold every boost except the two passive types. Fewer
        // children means the list has not been built, so every item is created. Example: with 6
        // boosts and an empty container, 0 < 4, so all six are created.
        if (container.childCount < (allBoostData.Length - 2))
        {
            for (int i = 0; i < allBoostData.Length; i++)
            {
                if (allBoostData[i].boost_type == BoostType.Revive || allBoostData[i].boost_type == BoostType.StartDash)
                {
                    CreatePassiveItem(allBoostData[i]);
                }
                else
                {
                    CreateListItem(allBoostData[i]);
                }
            }
        }
        else
        {
            foreach (PrepareBoostItemUI item in loadedItems)
            {
                // Once built, each loaded item, passive ones included, re-reads its own data.
                UpdateListItem(item);
            }
        }
    }

    private void CreateListItem(BoostData bData)
    {
        PrepareBoostItemUI newItem = Instantiate(prefab, container, false);
        newItem.SetItemSelectedListener(OnSelectedItem);
        newItem.SetData(bData);
        newItem.SetToggleGroup(toggleGroup);

        loadedItems.Add(newItem);
    }

    private void CreatePassiveItem(BoostData bData)
    {
        PrepareBoostItemUI newItem = Instantiate(prefabpassive, pasiveItemContainer, false);
        newItem.SetDataForPassiveItem(bData);

        loadedItems.Add(newItem);
    }

    private void UpdateListItem(PrepareBoostItemUI item)
    {
        item.UpdateData();
    }

    private void OnSelectedItem(Sprite spr)
    {
        // Before a listener is set, selections are dropped.
        if (OnBoostItemSelected != null)
        {
            OnBoostItemSelected(spr);
        }
    }

    public void SetSelectedItemListener(Action<Sprite> onItemSelected)
    {
        OnBoostItemSelected = onItemSelected;
    }
}
