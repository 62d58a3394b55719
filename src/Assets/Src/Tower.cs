/// <summary>
/// Contract for a tower: race and class traits, combat stats, mana and last attack time, with
/// auto-attack, ability use and upgrading.
/// </summary>
public interface Tower
{
    string name { get; set; }
    RaceTrait raceTrait { get; set; }
    ClassTrait classTrait { get; set; }
    int damage { get; set; }
    int cost { get; set; }
    int level { get; set; }
    int mana { get; set; }
    float range { get; set; }
    float lastAttackTime { get; set; }
    DamageType damageType { get; set; }

    bool AutoAttack(int damage);    
    void UseAbility();
    void Upgrade();
}
