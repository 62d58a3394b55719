/*
 * Item slot button. AssignItem fills it and shows the name, a click on a filled slot makes it
 * EntityManager's current item button for PlaceTower to use, and RemoveItem empties it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ItemButton : MonoBehaviour
{
    [SerializeField]
    private TMP_Text itemName;
    [SerializeField]
    private Button button;
    public Inventory inv;

    public Item item;
    [SerializeField]
    private EntityManager entityManager;
    // Start is called before the first frame update
    void Start()
    {
        button.onClick.AddListener(() => {
            SetSelfAsSelectedItem();
        });
        itemName.text = "";
        // Disabled until an item is assigned.
        button.enabled = false;
    }

    void SetSelfAsSelectedItem() {
        if (item != null) {
            entityManager.currentItemButton = this;
        }
    }

    public void RemoveItem() {
        item = null;
        button.enabled = false;
        itemName.text = "";
    }

    public bool IsOccupied() {
        return item != null;
    }
    public void AssignItem(Item i) {
        item = i;
        itemName.text = i.name;
        button.enabled = true;
    }
}
