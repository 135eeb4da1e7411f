/// <summary>
/// Identifies the enemy kinds, with NONE as the zero default meaning no enemy.
/// </summary>
public enum EnemyId
{
    NONE,

    PEASANT,

    TANKER,

    KNIGHT,

    MOLE,

    SPEEDSTER
}
