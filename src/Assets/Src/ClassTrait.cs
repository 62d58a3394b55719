/// <summary>
/// Class categories a Tower reports through its classTrait property.
/// </summary>
public enum ClassTrait
{
    Warrior,
    Ranger,
    Mage
}
