/// <summary>
/// Race categories a Tower reports through its raceTrait property.
/// </summary>
public enum RaceTrait
{
    Elf,
    Goblin,
    Human
}
