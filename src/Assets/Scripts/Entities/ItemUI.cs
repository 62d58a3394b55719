using UnityEngine;

/// <summary>
/// Holds the item slots shown for the player's inventory.
/// </summary>
public class ItemUI : MonoBehaviour
{
    [SerializeField]
    private ItemButton[] buttons;
    // Start is called before the first frame update
    void Start()
    {
    }

    public void UpdateItems(Item i) {
        foreach (ItemButton ib in buttons) {
            // Fills the first empty slot. If every slot is full, the item is not shown.
            if (!ib.IsOccupied()) {
                ib.AssignItem(i);
                break;
            }
        }
    }

    public void SetInvForButtons(Inventory inv) {
        foreach (ItemButton t in buttons) {
            t.inv = inv;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
