/*
 * Human Mage tower dealing magical damage that gains 10 mana per hit and, on full mana, places a
 * fire area object at its current enemy for three seconds. LaunchFireball adds the object to
 * gameObjects and sets aoeEnd. Update destroys the object once Time.time reaches aoeEnd. Mana is
 * drawn as a fraction on a Blue image below the tower.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MageTower : BasicTower
{
    GameObject ownManaBar;
    Image blueImage;
    float aoeEnd;
    [SerializeField] GameObject aoeFirePrefab;
    GameObject aoeFire;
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
            if (aoeFire != null && Time.time >= aoeEnd)
            {
                Destroy(aoeFire);
            }
        }

    }

    public override void Upgrade()
    {
        base.Upgrade();
        basedamage *= 2;
    }

    void Start()
    {
        GetComponent<LineRenderer>().enabled = false;

        name = "Mage Tower";
        baseattackCooldown = 1f;
        raceTrait = RaceTrait.Human;
        mana = 0;
        cost = 3;
        classTrait = ClassTrait.Mage;
        basemaxmana = 60;
        basedamage = 35;
        ownManaBar = Instantiate(manaBar, transform, true);
        Canvas c = ownManaBar.GetComponent<Canvas>();
        blueImage = c.transform.Find("Blue").GetComponent<Image>();
        blueImage.fillAmount = 0;
        Vector3 offset = new Vector3(0f, -5f, 0f);
        damageType = DamageType.Magical;
        ownManaBar.transform.position = transform.position + offset;
    }
    public override void DealDamage(Enemy enemy)
    {
        base.DealDamage(enemy);
        mana += 10;
        blueImage.fillAmount = (float)mana / maxMana;
    }
    public override void UseAbility()
    {
        LaunchFireball();
    }
    void LaunchFireball()
    {
        // Mana resets only when a target transform exists. Otherwise mana stays full and Update
        // calls the ability again next frame.
        if (currentEnemy.transform != null)
        {
            mana = 0;
            aoeFire = Instantiate(aoeFirePrefab, currentEnemy.transform.position, Quaternion.identity);
            gameObjects.Add(aoeFire);
            // For example, a cast at Time.time 12.0 gives aoeEnd 15.0, and Update destroys the
            // fire on the first frame at or after 15.0.
            aoeEnd = Time.time + 3f;
        }
    }
    void DestroyAOEFire()
    {
        if (aoeFire != null)
        {
            Destroy(aoeFire);
            gameObjects.Remove(aoeFire);
            aoeFire = null;
        }
    }
    public void HandleTowerSold()
    {

    }
}
