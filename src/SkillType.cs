/*
 * Enumerates seven named skills plus None, which is the zero default.
 */
using System;
using UnityEngine;

[Serializable]
public enum SkillType
{
    None,
    Oliver,
    Bob,
    Noir,
    Charles,
    Hana,
    Hugo,
    Mura
}
