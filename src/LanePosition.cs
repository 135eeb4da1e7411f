/*
 * Bit flags for the left, right and middle lanes, so positions can be combined, e.g. Left | Mid is
 * 5.
 */
using System;

[Flags]
public enum LanePosition
{
    /// <summary>
    /// Implicitly 0, so value.HasFlag(All) is true for any value.
    /// </summary>
    All

    , Left = 1

    , Right = 2

    , Mid = 4
}
