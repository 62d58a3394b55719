/*
 * Every frame, rebuilds synergy counts from the EntityManager tower list and writes buffs onto
 * each tower. UpdateTraits counts distinct tower names per race and class. GiveBuffs turns those
 * counts into damage, range, max-mana, attack-speed and crit values on the towers, plus a gold
 * bonus on EntityManager. The counters are shared fields, so GiveBuffs must run after
 * UpdateTraits.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TraitManager : MonoBehaviour
{
    /// <summary>
    /// Race indices are 0 Elf, 1 Goblin and 2 Human, and class indices are 0 Warrior, 1 Ranger and
    /// 2 Mage.
    /// </summary>
    int[] RaceTraitCounter = new int[3];
    int[] ClassTraitCounter = new int[3];
    List<GameObject> towers;
    public EntityManager entityManager;

    void Start()
    {

    }
    void Update()
    {
        towers = entityManager.towers;
        UpdateTraits();
        GiveBuffs();
    }

    void UpdateTraits()
    {
        List<string> Addedname = new List<string>();
        RaceTraitCounter = new int[3];
        ClassTraitCounter = new int[3];
        foreach (GameObject obj in towers)
        {
            BasicTower t = obj.GetComponent<BasicTower>();
            // Towers are counted by name, so three Crossbow Towers add only one Elf and one
            // Ranger.
            if (!Addedname.Contains(t.name))
            {
                Addedname.Add(t.name);
                switch (t.raceTrait)
                {
                    case RaceTrait.Elf:
                        RaceTraitCounter[0]++;
                        break;
                    case RaceTrait.Goblin:
                        RaceTraitCounter[1]++;
                        break;
                    case RaceTrait.Human:
                        RaceTraitCounter[2]++;
                        break;
                }
                switch (t.classTrait)
                {
                    case ClassTrait.Warrior:
                        ClassTraitCounter[0]++;
                        break;
                    case ClassTrait.Ranger:
                        ClassTraitCounter[1]++;
                        break;
                    case ClassTrait.Mage:
                        ClassTraitCounter[2]++;
                        break;

                }
            }
        }
    }

    public void GiveBuffs()
    {
        BasicTower t;
        int count;
        foreach (GameObject obj in towers)
        {
            t = obj.GetComponent<BasicTower>();
            // The Warrior count buffs damage on every tower, whatever its class. Two or three
            // distinct Warrior names give 10, and six or more give 40.
            count = ClassTraitCounter[0];
            if (count < 2)
            {
                t.damagebuff = 0;
            }
            else if (count < 4)
            {
                t.damagebuff = 10;
            }
            else if (count < 6)
            {
                t.damagebuff = 20;
            }
            else
            {
                t.damagebuff = 40;
            }
            // rangebuff and maxmanabuff are written only for towers of their own class, so towers
            // of other classes keep their previous values.
            if (t.classTrait == ClassTrait.Ranger)
            {
                count = ClassTraitCounter[1];
                if (count < 2)
                {
                    t.rangebuff = 0f;
                }
                else if (count < 4)
                {
                    t.rangebuff = 30f;
                }
                else
                {
                    t.rangebuff = 60f;
                }
            }

            if (t.classTrait == ClassTrait.Mage)
            {
                count = ClassTraitCounter[2];
                if (count < 3)
                {
                    t.maxmanabuff = 0;
                }
                else if (count < 6)
                {
                    t.maxmanabuff = 20;
                }
                else
                {
                    t.maxmanabuff = 40;
                }
            }
            // This reset means a non-Elf tower always ends with 1. Elf towers then get 0.85, 0.7
            // or 0.5 at 2, 4 and 6 distinct Elf names.
            t.attspeedbuff = 1f;
            if (t.raceTrait == RaceTrait.Elf)
            {
                count = RaceTraitCounter[0];
                if (count < 2)
                {
                    t.attspeedbuff = 1f;
                }
                else if (count < 4)
                {
                    t.attspeedbuff = 0.85f;
                }
                else if (count < 6)
                {
                    t.attspeedbuff = 0.7f;
                }
                else
                {
                    t.attspeedbuff = 0.5f;
                }
            }
            if (t.raceTrait == RaceTrait.Human)
            {
                // For example, Mage Tower and Melee Tower are both Human, which gives a count of 2
                // and crit 25, while a lone Human name gives 5.
                count = RaceTraitCounter[2];
                if (count < 2)
                {
                    t.crit = 5;
                }
                else if (count < 4)
                {
                    t.crit = 25;
                }
                else if (count < 6)
                {
                    t.crit = 50;
                }
                else
                {
                    t.crit = 75;
                }
            }

        }
        // Goblins give no tower buff. Their distinct count sets the gold bonus once per pass: 1 at
        // two or three names, and 2 at four or more.
        count = RaceTraitCounter[1];
        if (count < 2)
        {
            entityManager.goldbuff = 0;
        }
        else if (count < 4)
        {
            entityManager.goldbuff = 1;
        }
        else
        {
            entityManager.goldbuff = 2;
        }
    }
}
