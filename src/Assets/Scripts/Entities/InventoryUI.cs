/*
 * Owns the tower slot buttons: it points them all at the player's inventory, fills the first empty
 * slot with a new tower, and clears slots holding given towers.
 */
using System.Collections.Generic;
using UnityEngine;

public class InventoryUI : MonoBehaviour
{
    [SerializeField]
    private InventoryButton[] buttons;
    [SerializeField]
    private BasePlayer player;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetInvForButtons() {
        foreach (InventoryButton tb in buttons) {
            tb.inv = player.inv;
        }
    }

    public void UpdateTowers(GameObject tower, int p) {
        foreach (InventoryButton tb in buttons) {
            if (!tb.IsOccupied()) {
                tb.AssignTower(tower, p);
                break;
            }
        }
    }

    /// <summary>
    /// Returns the towers no slot held: given A, B and C with only A and C shown, both slots are
    /// emptied and B is returned.
    /// </summary>
    public List<GameObject> RemoveTowers(List<GameObject> towers, GameObject keeper) {
        List<GameObject> t = new List<GameObject>(towers);
        foreach (GameObject tr in towers) {
            foreach (InventoryButton tb in buttons) {
                if (tb.IsOccupied() && tb.tower == tr) {
                    tb.RemoveTower();
                    t.Remove(tr);
                }
            }
        }
        return t;
    }

}
