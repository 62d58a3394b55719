/*
 * A ranged tower whose full mana bar triggers a five-second buff of +5 base damage and a 0.1 s
 * shorter base cooldown. Mana is gained at 10 per hit only while no buff runs, so with a cap of 40
 * it takes four unbuffed hits to trigger. Update removes the buff once its end time passes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ArcherTower : BasicTower
{
    GameObject ownManaBar;
    Image blueImage;

    bool buffActive;
    /// <summary>
    /// Starts far in the future so that no removal is due before the first buff sets a real end
    /// time.
    /// </summary>
    float buffedUntil = 1000000f;
    private void Update()
    {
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

        // Both conditions are needed so the buff is removed exactly once, undoing the same amounts
        // that ActivateBuff added.
        if(Time.time >= buffedUntil && buffActive)
        {
            RemoveBuff();
        }
    }

    private void Start()
    {
        // Base damage is left at the inherited default of 20.
        name = "Archer Tower";
        baserange = 50;
        this.classTrait = ClassTrait.Ranger;
        this.GetComponent<LineRenderer>().enabled = false;

        this.baseattackCooldown = 1f;
        this.mana = 0;
        this.basemaxmana = 40;
        this.cost = 1;
        // Instantiate the mana bar object and set its position below the current object
        ownManaBar = Instantiate(manaBar, transform, true);
        Canvas can = ownManaBar.GetComponent<Canvas>();
        blueImage = can.transform.Find("Blue").GetComponent<Image>();

        Vector3 vec = new Vector3(0, -5, 0);

        blueImage.fillAmount = 0f;

        ownManaBar.transform.position = transform.position + vec;

    }

    public override void Upgrade()
    {
        base.Upgrade();

        this.basedamage = basedamage * 2;
    }

    public override void DealDamage(Enemy enemy)
    {
        base.DealDamage(enemy);
        if (!buffActive)
        {
            this.mana += 10;

            blueImage.fillAmount = (float)mana / maxMana;
        }

    }

    public override void UseAbility()
    {
        this.mana = 0;

        this.buffedUntil = Time.time + 5f;
        ActivateBuff();
    }

    // add 5 damage and lower the attack cooldown by 0.1 for 5 seconds
    void ActivateBuff()
    {
        this.basedamage += 5;
        this.baseattackCooldown -= 0.1f;

        buffActive = true;
    }

    void RemoveBuff()
    {
        this.basedamage -= 5;
        this.baseattackCooldown += 0.1f;

        buffActive = false;
    }
}
