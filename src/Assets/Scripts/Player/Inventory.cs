/*
 * Plain data holder for the player's items and unplaced towers that mirrors each addition into its
 * UI; ui and itemUi must be assigned, as SetupPlayer does, before anything is added.
 */
using System.Collections.Generic;
using UnityEngine;

    public class Inventory {

    public InventoryUI ui;
    public ItemUI itemUi;
    private List<Item> items = new List<Item>();
    public List<GameObject> towers = new List<GameObject>();


    public void AddItem(Item i) {
        items.Add(i);
        itemUi.UpdateItems(i);
    }

    public void AddTower(GameObject t, int p) {
        if (!towers.Contains(t)) {
            towers.Add(t);
            ui.UpdateTowers(t, p);
        }
    }

    public List<GameObject> RemoveTowers(List<GameObject> ts, GameObject keeper) {
        return ui.RemoveTowers(ts, keeper);
    }

    public bool AbleToAddTower() {
        // Full at exactly 7 towers.
        return towers.Count != 7;
    }
}
