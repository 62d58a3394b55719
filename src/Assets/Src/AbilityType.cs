/// <summary>
/// Categories an Ability reports through its type property: support, damage or buff.
/// </summary>
public enum AbilityType
{
    Support,
    Damage,
    Buff
}
