/*
 * Contract for an enemy: defensive stats, tier, speed, transform and flying flag, plus healing,
 * taking typed damage and status effects.
 */
using UnityEngine;

public interface Enemy
{
    int health { get; set; }
    float armor { get; set; }
    float magicResist { get; set; }
    int tier { get; set; }
    float moveSpeed { get; set; }
    Transform transform { get; set; }
    bool isFlying { get; set; }

    void Heal(int amount);

    void TakeDamage(int damage, DamageType damageType);

    void ApplyDot();

    void ApplySlow();
}
