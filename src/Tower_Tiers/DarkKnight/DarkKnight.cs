/*
 * A melee tower that grows stronger as it fights. Each hit adds 10 mana, and a full bar is spent
 * to raise base damage by 1 permanently. With the default cap of 50 mana this happens every fifth
 * hit, so after 50 hits it deals 10 more base damage.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DarkKnight : BasicTower
{
    GameObject ownManaBar;
    Image blueImage;

    // Update is called once per frame
    void Update()
    {
        // Derived stats are refreshed first so that this frame's attack uses the latest base
        // damage and buffs.
        UpdateBuffedStats();
        if (AutoAttack(damage))
        {
            lastAttackTime = Time.time;
        }
        if (mana >= maxMana)
        {
            UseAbility();
            blueImage.fillAmount = 0f;
        }
    }

    public override void Upgrade()
    {
        base.Upgrade();

        this.basedamage = basedamage * 2;
    }

    void Start()
    {
        baserange = 25;
        this.basedamage = 85;
        this.name = "Dark Knight";
        this.raceTrait = RaceTrait.Human;
        this.classTrait = ClassTrait.Warrior;
        this.GetComponent<LineRenderer>().enabled = false;

        this.baseattackCooldown = 2f;
        this.mana = 0;
        this.cost = 1;
        // Instantiate the mana bar object and set its position below the current object
        ownManaBar = Instantiate(manaBar, transform, true);
        Canvas can = ownManaBar.GetComponent<Canvas>();
        blueImage = can.transform.Find("Blue").GetComponent<Image>();
        blueImage.fillAmount = 0f;
        // As a melee tower it skips flying enemies and damages its target directly instead of
        // firing a projectile.
        this.ranged = false;

        Vector3 vec = new Vector3(0, -5, 0);

        this.damageType = DamageType.Physical;

        ownManaBar.transform.position = transform.position + vec;
    }

    public override void DealDamage(Enemy enemy)
    {
        base.DealDamage(enemy);
        this.mana += 10;

        blueImage.fillAmount = (float)mana / maxMana;
    }

    public override void UseAbility()
    {
        this.basedamage += 1;
        this.mana = 0;
    }
}
