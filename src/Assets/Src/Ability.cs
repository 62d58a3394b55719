/// <summary>
/// Contract for an ability: its name, mana cost and AbilityType category.
/// </summary>
public interface Ability
{
    string name { get; set; }
    int manaRequired { get; set; }
    AbilityType type { get; set; }
}
