/*
 * Fills every shop slot with a random tower preset. The player's level picks a row of tier
 * percentages, a roll from 0 to 99 picks a tier from that row, and a second roll picks a preset
 * within that tier. At start the shop registers itself with the level manager so that rerolls can
 * reach it.
 */
using System.Collections.Generic;
using UnityEngine;

public class TowerShop : MonoBehaviour
{
    public List<List<float>> possibilitiesPerLevel = new List<List<float>>();

    [SerializeField] private ShopButton[] buttons;
    [SerializeField] public TowerTier[] towerTiers;
    [SerializeField] private GameObject lManagerGameObj;
    private LevelManager lManager;
    private static System.Random rnd = new System.Random();

    void Start()
    {
        lManager = lManagerGameObj.GetComponent<LevelManager>();
        lManager.shop = this;

        GeneratePossibilities();

        GenerateShop();
    }

    /// <summary>
    /// Row n serves player level n + 1, and level 0 also uses the first row. Each row holds the
    /// chances of tiers 1 to 5 as fractions. Not every row sums to 1: the fifth row sums to 0.95.
    /// </summary>
    void GeneratePossibilities()
    {
        List<float> zero = new List<float>() { 75f / 100f, 25f / 100f, 0f / 100f, 0f / 100f, 0f / 100f };
        possibilitiesPerLevel.Add(zero);

        List<float> one = new List<float>() { 55f / 100f, 30f / 100f, 15f / 100f, 0f / 100f, 0f / 100f };
        possibilitiesPerLevel.Add(one);

        List<float> two = new List<float>() { 45f / 100f, 33f / 100f, 20f / 100f, 2f / 100f, 0f / 100f };
        possibilitiesPerLevel.Add(two);

        List<float> three = new List<float>() { 30f / 100f, 40f / 100f, 25f / 100f, 5f / 100f, 0f / 100f };
        possibilitiesPerLevel.Add(three);

        List<float> four = new List<float>() { 19f / 100f, 30f / 100f, 35f / 100f, 10f / 100f, 1f / 100f };
        possibilitiesPerLevel.Add(four);

        List<float> five = new List<float>() { 18f / 100f, 25f / 100f, 36f / 100f, 18f / 100f, 3f / 100f };
        possibilitiesPerLevel.Add(five);

        List<float> six = new List<float>() { 10f / 100f, 20f / 100f, 25f / 100f, 35f / 100f, 10f / 100f };
        possibilitiesPerLevel.Add(six);

        List<float> seven = new List<float>() { 5f / 100f, 10f / 100f, 20f / 100f, 40f / 100f, 25f / 100f };
        possibilitiesPerLevel.Add(seven);

        List<float> eight = new List<float>() { 3f / 100f, 7f / 100f, 15f / 100f, 45f / 100f, 30f / 100f };
        possibilitiesPerLevel.Add(eight);

        List<float> nine = new List<float>() { 1f / 100f, 2f / 100f, 12f / 100f, 50f / 100f, 35f / 100f };
        possibilitiesPerLevel.Add(nine);

        List<float> ten = new List<float>() { 1f / 100f, 1f / 100f, 10f / 100f, 40f / 100f, 48f / 100f };
        possibilitiesPerLevel.Add(ten);
    }

    public void GenerateShop()
    {
        int level = lManager.GetPlayerLevel();

        // Level 0 is treated as level 1 so the index stays at 0. With eleven rows, levels above 11
        // have no row.
        if(level == 0)
        {
            level++;
        }

        List<float> currentPossibilities = possibilitiesPerLevel[level - 1];

        for(int i = 0; i < buttons.Length; i++)
        {
            int random = rnd.Next(100);
            int start = 0;
            int tier = 1;
            // Adds up the row's percentages and stops at the first tier whose running total
            // reaches the roll. With the first row, a roll of 40 stops at tier 1 (40 ≤ 75). A roll
            // of 80 passes 75 and stops at tier 2 when the total reaches 100.
            foreach (float o in currentPossibilities)
            {
                start += (int)(o * 100);
                if(random <= start)
                {
                    break;
                }
                if(random > start)
                {
                    tier++;
                }
            }

            // A roll above the row's total runs past all five tiers, so the tier is capped at 5.
            // In the fifth row, which totals 95, a roll of 97 lands here.
            if(tier > 5)
            {
                tier = 5;
            }
            List<ButtonPreset> list = towerTiers[tier - 1].buttonPresets;
            int rand = rnd.Next(list.Count);
            buttons[i].ApplyPreset(list[rand]);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
