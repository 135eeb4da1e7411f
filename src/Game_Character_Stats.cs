using System;

/// <summary>
/// Marked Serializable so serializers can read and write its public fields, including the nested
/// BoostData array and SkillData object, which are Serializable too.
/// </summary>
[Serializable]
public class HeroData
{
    public string id;
    public string name;
    public float speed;
    public BoostData[] boost_item;
    public SkillData skill;
    public int unlock_price;
    public string info;
}

[Serializable]
public class BoostData
{
    public string id;
    public string name;
    public string description;
    public float distance;
    public BoostDataPack[] packs;
    public BoostType boost_type;
}

[Serializable]
public class SkillData
{
    public string name;
    public float distance;
    public float speed_multiplier;
    /// <summary>
    /// Coin and speed multipliers are separate floats, so a skill can scale either one alone.
    /// </summary>
    public float coin_multiplier;
    public SkillType skill_type;
    public string info;
    public string icon;
    public int required_mana;
}
