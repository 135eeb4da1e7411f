/// <summary>
/// Drives a hero skill through readiness, reset, cast start and end, and an active-state query.
/// </summary>
public interface IHeroSkillCtrl
{
    void CanCast();

    void Normalize();

    void StartCastSequence();

    void EndCastSequence();

    bool IsSkillActive();
}
