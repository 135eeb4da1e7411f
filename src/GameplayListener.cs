/// <summary>
/// Lets gameplay objects report coin and mana pickups, score updates and distance gained, ask
/// through UseShield's bool whether a shield is used, and reach the Gameplay and GameVFX instances.
/// </summary>
public interface GameplayListener
{
    void PickupCoin();

    void UpdateScore();

    void PickupMana();

    bool UseShield();

    void AddDistance(float distance);

    Gameplay GetGameplay();

    GameVFX GetVFX();
}
