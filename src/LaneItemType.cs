/// <summary>
/// Lists the kinds of lane items, with Invalid as the zero default.
/// </summary>
public enum LaneItemType
{
    Invalid,

    Coin,

    Mana,

    Shield,

    Magnet

}
