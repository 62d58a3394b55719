/*
 * Human Warrior tower with a base range of 25 and physical damage, flagged as not ranged, that
 * gains 10 mana per hit. Its ability only empties mana, and only when the current enemy has a
 * transform. Until then, Update keeps calling it every frame while mana stays full. The mana bar
 * sits 5 units below the tower.
 */
using UnityEngine;
using UnityEngine.UI;

public class MeleeTower : BasicTower
{
    GameObject ownManaBar;
    Image blueImage;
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
        // Doubles the base damage after the inherited upgrade, so 40 becomes 80.
        basedamage *= 2;
    }

    void Start()
    {
        baserange = 25f;

        basedamage = 40;
        name = "Melee Tower";
        raceTrait = RaceTrait.Human;
        classTrait = ClassTrait.Warrior;
        GetComponent<LineRenderer>().enabled = false;
        baseattackCooldown = 1.7f;
        mana = 0;
        cost = 1;
        ownManaBar = Instantiate(manaBar, transform, true);
        Canvas c = ownManaBar.GetComponent<Canvas>();
        blueImage = c.transform.Find("Blue").GetComponent<Image>();
        blueImage.fillAmount = 0;
        ranged = false;
        Vector3 offset = new Vector3(0f, -5f, 0f);
        damageType = DamageType.Physical;
        ownManaBar.transform.position = transform.position + offset;
    }
    public override void DealDamage(Enemy enemy)
    {
        base.DealDamage(enemy);
        mana += 10;
        // Fill is mana over maxMana, so the bar grows by 10/maxMana per hit.
        blueImage.fillAmount = (float)mana / maxMana;
    }
    public override void UseAbility()
    {
        LaunchFireball();
    }
    void LaunchFireball()
    {
        if (currentEnemy.transform != null)
        {
            mana = 0;
        }
    }
}
