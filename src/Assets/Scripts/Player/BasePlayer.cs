/*
 * Player state for health, level, experience, gold and the tower limit, written into HUD texts
 * every frame. SetupPlayer must run first: it builds the level tables and the Inventory and wires
 * the inventory UIs, and Update reads towerPerLevel. Experience levels up through the thresholds
 * table, gold is spent only when enough is held, and the inventory calls pass straight through to
 * Inventory.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class BasePlayer : MonoBehaviour
{
    public int[] thresholds;
    public int level = 1;
    public int health;
    public int experience;
    public int levelUpThreshold;
    public Dictionary<int, int> towerPerLevel;
    public int gold;
    public Inventory inv;
    private int placedTowersCount;

    [SerializeField]
    private InventoryUI invUI;
    [SerializeField]
    private ItemUI itemUI;
    [SerializeField]
    private TowerShop shopUI;

    public TMP_Text lifeText;
    public TMP_Text levelText;
    public TMP_Text xpText;
    public TMP_Text goldText;
    public TMP_Text towerText;


    void Update()
    {
        lifeText.text = health.ToString();
        levelText.text = "Level: " + level.ToString();
        xpText.text = "XP: " + experience.ToString() + " / " + levelUpThreshold.ToString();
        goldText.text = gold.ToString();
        towerText.text = "Tower: " + placedTowersCount.ToString() + " / " + towerPerLevel[level].ToString();
    }

    public void SetupPlayer()
    {
        // thresholds[level] is the XP needed to leave that level, so level 1 needs 10.
        thresholds = new int[]{0, 10, 25, 45, 75, 110, 150, 190, 250, 300};
        health = 100;
        // Tower limit per level, from 4 at level 1 up to 10 at levels 9 and 10.
        towerPerLevel = new Dictionary<int, int>{
            {1,4},
            {2,5},
            {3,6},
            {4,7},
            {5,8},
            {6,8},
            {7,8},
            {8,9},
            {9,10},
            {10,10}
        };
        level = 1;
        experience = 0;
        levelUpThreshold = thresholds[level];
        gold = 5;
        inv = new Inventory();
        invUI.SetInvForButtons();
        itemUI.SetInvForButtons(inv);
        inv.itemUi = itemUI;
        inv.ui = invUI;
    }
    public void GainExperience(int exp) {
        experience += exp;
        // At most one level per call, and overflow carries over: at level 1 with 8 XP, gaining 5
        // gives level 2 with 3 XP toward 25. The level stops at 10, whose threshold stays 300.
        if (experience >= levelUpThreshold & level < 10) {
            level = level + 1;
            experience = experience - levelUpThreshold;
            levelUpThreshold = thresholds[Mathf.Min(level, thresholds.Length - 1)];
        }
    }

    public void GetGold(int amount) {
        gold += amount;
    }

    /// <summary>
    /// Returns false and leaves gold unchanged when short.
    /// </summary>
    public bool SpendGold(int amount) {
        if (gold >= amount) {
            gold = gold - amount;
            return true;
        } else {
            Debug.Log("Not enough Gold");
            return false;
        }
    }

    public void GetDamage(int amount) {
        health-= amount;
    }
    /// <summary>
    /// Returns the limit for the current level, not the placed count.
    /// </summary>
    public int CurrentAmountOfTowers() {
        return towerPerLevel[level];
    }

    public void SetCountOfPlacedTowers(int amount) {
        placedTowersCount = amount;
    }

    public void AddTowerToInv(GameObject t, int p) {
        inv.AddTower(t, p);
    }

    public void AddItemToInv(Item i) {
        inv.AddItem(i);
    }

    public bool AbleToAddTowerToInv() {
        return inv.AbleToAddTower();
    }
}
