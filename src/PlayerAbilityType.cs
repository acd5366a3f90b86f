/// <summary>
/// Ability slots by index; Teleport is slot 0, the one AbilityWindow fills.
/// </summary>
public enum PlayerAbilityType
{
    Teleport
}
