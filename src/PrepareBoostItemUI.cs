/*
 * Drives one selectable boost entry in a preparation list. SetData or SetDataForPassiveItem fill
 * the name, icon and the quantity kept by UserDataManager, and SetData also switches the toggle on
 * when this boost is the stored selection. When the toggle turns on it stores this boost as the
 * selection and hands its icon sprite to the listener from SetItemSelectedListener. Because that
 * listener is only read when selection happens, it must be registered before SetData for the
 * initial callback to fire. Icon and frame switch between the grey and normal materials as the
 * toggle changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PrepareBoostItemUI : MonoBehaviour {

    public Image icon;
    public Image frame;

    public Material greyMat;
    public Material normalMat;

    public Text itemName;
    public Text itemQty;
    public Toggle toggle;

    public GameObject plusIcon;

    private BoostData data;

    /// <summary>
    /// Receives the icon sprite of the chosen boost, both on a user toggle and when SetData finds
    /// this boost already selected.
    /// </summary>
    private Action<Sprite> OnSelectedItem;


    BoostType selectedBoostType;

    const int maxItemAmount = 5;

    private void Start()
    {
        if(toggle != null)
        {
            // The listener is attached in Start, so toggle changes made before this entry's first
            // frame do not reach OnToggleValueChanged.
            toggle.onValueChanged.AddListener(OnToggleValueChanged);
        }
    }

    private void OnToggleValueChanged(bool switchedOn)
    {
        // Switching off only greys the entry; the stored selection changes only when another entry
        // switches on.
        SetGrey(!switchedOn);
        AudioManager.Instance.PlaySFX(SFX.button_next);

        if (switchedOn)
        {
            UserDataManager.Instance.SetSelectedItem(data.boost_type);

            if(OnSelectedItem != null)
            {
                OnSelectedItem(icon.sprite);
            }
        }
    }

    public void SetData(BoostData data)
    {
        this.data = data;
        itemName.text = data.boost_type.ToString();
        // Renames the GameObject after the boost type, which makes each entry identifiable in the
        // hierarchy.
        this.name = data.boost_type.ToString();

        // SetBoostItem replaces the label just written with data.name.
        SetBoostItem();
        UpdateData();

        selectedBoostType = UserDataManager.Instance.GetSelectedItem();

        if(data.boost_type == selectedBoostType)
        {
            toggle.isOn = true;
            SetGrey(false);

            if(this.OnSelectedItem != null)
            {
                OnSelectedItem(icon.sprite);
            }
        }
    }

    /// <summary>
    /// Same setup as SetData but ignores the stored selection, so the toggle and materials are left
    /// untouched.
    /// </summary>
    public void SetDataForPassiveItem(BoostData data)
    {
        this.data = data;
        itemName.text = data.boost_type.ToString();
        this.name = data.boost_type.ToString();

        SetBoostItem();
        UpdateData();
    }

    private void SetBoostItem()
    {
        itemName.text = data.name;

        if(data.boost_type != BoostType.None)
        {
            // Non-None boosts need at least one pack, since the icon comes from the first one.
            Sprite iconSprite = RescMgr.Instance.GetTP4Icons(data.packs[0].icon);

            if (data.boost_type == BoostType.Revive)
            {
                // The plus icon is only ever switched on here, never off, so a reused entry keeps
                // it after showing Revive.
                plusIcon.SetActive(true);
            }

            icon.sprite = iconSprite;
        }
    }

    public void UpdateData()
    {
        var boostAmount = UserDataManager.Instance.GetBoostItemAmount(data.boost_type);
        itemQty.text = boostAmount.ToString();
    }

    public void SetToggleGroup(ToggleGroup group)
    {
        toggle.group = group;
    }

    public void SetItemSelectedListener(Action<Sprite> onSelectedItem)
    {
        this.OnSelectedItem = onSelectedItem;
    }

    void SetGrey(bool isGrey)
    {
        if (isGrey)
        {
            icon.material = greyMat;
            frame.material = greyMat;
        }
        else
        {
            icon.material = normalMat;
            frame.material = normalMat;
        }
    }

}
