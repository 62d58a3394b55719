/*
 * Elf Ranger tower that attacks each frame through the inherited AutoAttack and arms its ability
 * once mana reaches maxMana. Normal hits add 10 mana. The ability empties mana and makes the next
 * hit deal 10 extra damage, and that hit adds no mana. A child mana bar's Blue image shows mana as
 * a fraction of maxMana.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrossbowTower : BasicTower
{
    GameObject ownManaBar;
    Image blueImage;
    bool isNextAttackBuffed;
    void Update()
    {
        UpdateBuffedStats();
        if (AutoAttack(damage))
        {
            // A true result from AutoAttack restarts the cooldown clock at this frame.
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
    void Start()
    {
        name = "Crossbow Tower";
        GetComponent<LineRenderer>().enabled = false;
        baseattackCooldown = 1.7f;
        basedamage = 30;
        classTrait = ClassTrait.Ranger;
        mana = 0;
        cost = 2;
        raceTrait = RaceTrait.Elf;
        ownManaBar = Instantiate(manaBar, transform, true);
        Canvas c = ownManaBar.GetComponent<Canvas>();
        blueImage = c.transform.Find("Blue").GetComponent<Image>();
        blueImage.fillAmount = 0;
        Vector3 offset = new Vector3(0f, -5f, 0f);
        ownManaBar.transform.position = transform.position + offset;
    }
    public override void DealDamage(Enemy enemy)
    {
        if (isNextAttackBuffed == true)
        {
            isNextAttackBuffed = false;
            // The 10 is added only around the base call and taken off again, so damage is
            // unchanged afterwards.
            damage += 10;
            base.DealDamage(enemy);
            damage -= 10;
        }
        else
        {
            mana += 10;
            base.DealDamage(enemy);
        }
        blueImage.fillAmount = (float)mana / maxMana;
    }
    public override void UseAbility()
    {

        mana = 0;
        isNextAttackBuffed = true;

    }
}
