/// <summary>
/// The name of each value is its achievement id on the platform.
/// </summary>
public enum AchievementType
{
	Run,
	Fail,
	UseRevive,
	UseMagnet,
	UseSheild,
	UseDash,
	OliverSkill,
	BobSkill,
	NoirSkill,
	CharlesSkill,
	HanaSkill,
	HugoSkill,
	MuraSkill
}
