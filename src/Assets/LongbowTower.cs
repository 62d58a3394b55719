/*
 * Goblin Ranger tower with a base range of 50 that gains 10 mana per hit and, on full mana, spawns
 * an arrow-rain object at its current enemy. The object is added to the shared gameObjects list.
 * Half a second later, Update destroys it and removes it from that list. Mana is shown on a child
 * bar's Blue image.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LongbowTower : BasicTower
{
    GameObject ownManaBar;
    Image blueImage;
    [SerializeField] GameObject aoeArrowsPrefab;
    GameObject aoeArrows;
    float aoeEnd;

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
        // This is checked every frame, so the arrow rain lives from LaunchArrowRain until the
        // first frame at or past aoeEnd.
        if (aoeArrows != null && Time.time >= aoeEnd)
        {
            RemoveAoeArrows();
        }
    }

    public override void Upgrade()
    {
        base.Upgrade();
        basedamage *= 2;
    }
    void Start()
    {
        baserange = 50f;
        name = "Longbow Tower";
        GetComponent<LineRenderer>().enabled = false;
        baseattackCooldown = 1.3f;
        basedamage = 20;
        classTrait = ClassTrait.Ranger;
        raceTrait = RaceTrait.Goblin;
        basemaxmana = 40;
        mana = 0;
        cost = 2;
        ownManaBar = Instantiate(manaBar, transform, true);
        Canvas c = ownManaBar.GetComponent<Canvas>();
        blueImage = c.transform.Find("Blue").GetComponent<Image>();
        blueImage.fillAmount = 0;
        Vector3 offset = new Vector3(0f, -5f, 0f);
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
        // Mana is emptied here before the target check, so a full bar is spent even when no arrow
        // rain is spawned.
        mana = 0;
        LaunchArrowRain();
    }
    void RemoveAoeArrows()
    {
        Destroy(aoeArrows);
        //remove the reference from gameObjects list
        gameObjects.Remove(aoeArrows);

    }
    public void LaunchArrowRain()
    {
        if (currentEnemy.transform != null)
        {
            mana = 0;
            aoeArrows = Instantiate(aoeArrowsPrefab, currentEnemy.transform.position, Quaternion.identity);
            gameObjects.Add(aoeArrows);
            aoeEnd = Time.time + 0.5f;
        }
    }

}
