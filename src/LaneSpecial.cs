/*
 * Bit flags that tag lane features such as walls and two generic tags.
 */
using System;

[Flags]
public enum LaneSpecial
{
    /// <summary>
    /// None holds bit 1 rather than 0, so it can be combined with the other flags.
    /// </summary>
    None = 1,
    Walled = 2,
    WallStart = 4,
    SpecialTag1 = 8,
    SpecialTag2 = 16
}
