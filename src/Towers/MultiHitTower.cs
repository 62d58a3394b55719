/*
 * A ranged tower with multi-hit enabled, so each attack fires a projectile at each of up to three
 * nearest enemies. It has no mana ability. Upgrading doubles its base damage and raises its cost
 * from 5 to 14.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MultiHitTower : BasicTower
{
    GameObject ownManaBar;
    Image blueImage;

    private void Start()
    {
        name = "MultiHit Tower";
        this.GetComponent<LineRenderer>().enabled = false;

        this.baseattackCooldown = 1.3f;
        this.basedamage = 50;
        this.classTrait = ClassTrait.Ranger;
        this.raceTrait = RaceTrait.Human;
        this.multiHit = true;
        this.mana = 0;
        this.cost = 5;
    }

    // Update is called once per frame
    void Update()
    {
        UpdateBuffedStats();

        if (AutoAttack(damage))
        {
            lastAttackTime = Time.time;
        }

    }

    public override void Upgrade()
    {
        base.Upgrade();

        this.basedamage = basedamage * 2;
    }
}
