using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Ranged tower that drops a crowfeet prefab on a random path tile within range every 4 hits.
/// </summary>
public class HunterTower : BasicTower
{
    GameObject ownManaBar;
    Image blueImage;
    GameObject crowfeet;

    private static System.Random rnd = new System.Random();

    [SerializeField] private GameObject crowfeetPrefab;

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
        baserange = 50;
        name = "Hunter Tower";
        this.GetComponent<LineRenderer>().enabled = false;
        this.classTrait = ClassTrait.Ranger;

        this.baseattackCooldown = 1f;
        this.basedamage = 20;
        this.mana = 0;
        this.cost = 1;
        this.raceTrait = RaceTrait.Goblin;
        // 40 mana at 10 per hit means the ability fires every 4 hits.
        this.basemaxmana = 40;
        // Instantiate the mana bar object and set its position below the current object
        ownManaBar = Instantiate(manaBar, transform, true);
        Canvas can = ownManaBar.GetComponent<Canvas>();
        blueImage = can.transform.Find("Blue").GetComponent<Image>();
        blueImage.fillAmount = 0f;

        Vector3 vec = new Vector3(0, -5, 0);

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
        // Mana is spent even when no path tile is in range and nothing is thrown.
        this.mana = 0;
        ThrowCrowfeet();
    }

    public void ThrowCrowfeet()
    {
        //get all path tiles in range Cast a circle around the current object with a radius of 'range' and check for colliders
        Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, range);

        // Create a list to store nearby path tiles
        List<Collider2D> nearbyPaths = new List<Collider2D>();


        foreach(var collider in colliders)
        {
            // Matches the default name Unity gives an instantiated copy of a prefab named
            // PathTile. Renaming either side stops any match.
            if (collider.gameObject.name == "PathTile(Clone)")
            {
                nearbyPaths.Add(collider);
            }
        }

        // Nothing to throw on, so nothing is spawned.
        if (nearbyPaths.Count == 0)
        {
            return;
        }

        //of all path tiles in range, pick a random one and spawn a prefab on it
        //of all path positions pick random and create the crowfeet tile
        int rand = rnd.Next(nearbyPaths.Count);
        var path = nearbyPaths[rand];

        //reset manabar and instantiate crowfeet
        mana = 0;

        // The prefab is placed half a unit below the tile's centre.
        Vector3 vector3 = new Vector3(0, 0.5f, 0);

        // Only the latest spawned crowfeet is kept in this field.
        crowfeet = Instantiate(crowfeetPrefab, path.transform.position - vector3, Quaternion.identity);
    }
}
