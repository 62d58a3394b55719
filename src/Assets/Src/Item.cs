/// <summary>
/// Contract for an item with a name, attack speed and damage.
/// </summary>
public interface Item
{
    string name { get; set; }
    float attackSpeed { get; set; }
    int damage { get; set; }
}
