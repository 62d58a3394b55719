/*
 * Item named Dagger carrying 0.1 attack speed and no damage.
 */
using UnityEngine;

public class ASItem : Item
{
    public string name { get; set; } = "Dagger";
    public int damage { get; set; }

    public float attackSpeed {get; set;} = 0.1f;
}
