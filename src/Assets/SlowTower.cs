/*
 * Mage tower with base range 50, 15 base damage and a maxmana base of 100. Update attacks through
 * AutoAttack and, on full mana, calls UseAbility, which only empties mana.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlowTower : BasicTower
{
    GameObject ownManaBar;
    Image blueImage;
    void Start()
    {
        name = "Slow Tower";
        baserange = 50f;
        GetComponent<LineRenderer>().enabled = false;
        classTrait = ClassTrait.Mage;
        baseattackCooldown = 1f;
        mana = 0;
        basemaxmana = 100;
        cost = 1;
        basedamage = 15;
    }


    // Update is called once per frame
    void Update()
    {
        UpdateBuffedStats();
        if (AutoAttack(damage))
        {
            lastAttackTime = Time.time;
        }
        if (mana >= maxMana)
        {
            UseAbility();
            blueImage.fillAmount = 0;
        }
    }
    public override void Upgrade()
    {
        base.Upgrade();
        basedamage *= 2;
    }
    public override void UseAbility()
    {
        // There is no other effect, so reaching maxMana just restarts the mana count from zero.
        mana = 0;
    }
}
