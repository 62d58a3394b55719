/*
 * Item named Longsword carrying 5 damage and no attack speed.
 */
using UnityEngine;

public class DamageItem : Item
{
    public string name { get; set; } = "Longsword";
    public int damage {get; set;} = 5;

    public float attackSpeed {get;set;}
}
