/*
 * Magical Mage tower with a maxmana base of 60 that gains 10 mana per hit and shows it on a mana
 * bar 5 units below itself. When mana reaches maxMana, Update calls UseAbility, which only empties
 * mana, and then resets the bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class DotTower : BasicTower
{
    GameObject ownManaBar;
    Image blueImage;
    void Start()
    {
        GetComponent<LineRenderer>().enabled = false;

        name = "Dot Tower";
        baseattackCooldown = 1f;
        basemaxmana = 60;
        mana = 0;
        classTrait = ClassTrait.Mage;
        cost = 4;
        basedamage = 20;
        // The bar is parented to the tower and keeps its world position, then it is moved to the
        // offset below the tower.
        ownManaBar = Instantiate(manaBar, transform, true);
        Canvas c = ownManaBar.GetComponent<Canvas>();
        blueImage = c.transform.Find("Blue").GetComponent<Image>();
        blueImage.fillAmount = 0;
        Vector3 offset = new Vector3(0f, -5f, 0f);
        damageType = DamageType.Magical;
        ownManaBar.transform.position = transform.position + offset;
    }


    // Update is called once per frame
    void Update()
    {
        UpdateBuffedStats();
        if (gameObject != null)
        {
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
    }
    public override void DealDamage(Enemy enemy)
    {
        base.DealDamage(enemy);
        mana += 10;
        // Fill is mana over maxMana, so at 10 per hit a maxMana of 60 reads 0.5 after three hits.
        blueImage.fillAmount = (float)mana / maxMana;
    }
    public override void Upgrade()
    {
        base.Upgrade();
        basedamage *= 2;
    }

    public override void UseAbility()
    {
        mana = 0;
    }


}
