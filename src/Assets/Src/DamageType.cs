/// <summary>
/// Kinds of damage a Tower deals and Enemy.TakeDamage receives.
/// </summary>
public enum DamageType
{
    Physical,
    Magical,
    True
}
