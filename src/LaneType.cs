/// <summary>
/// Classifies lane segments such as primary, bridge, cliff and jump pieces, with Unknown as the
/// zero default.
/// </summary>
public enum LaneType
{
    Unknown,

    Primary,

    Bridge,

    Cliff,

    OneCliffEnd,

    CliffStart,

    CliffEnd,

    Jump,
}
