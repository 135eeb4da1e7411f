/// <summary>
/// Index into Config.heroes_id, so the order must match that table.
/// </summary>
public enum HeroName
{
	OLIVER,
	BOB,
	NOIR,
	CHARLES,
	HANA,
	HUGO,
	MURA
}
