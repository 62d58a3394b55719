/*
 * One inventory slot for an unplaced tower. Clicking an occupied slot makes it EntityManager's
 * selected button, which PlaceTower then uses and clears. Pressing E while the pointer is over it
 * refunds its price, unregisters the tower from the UpgradeManager and empties the slot.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

public class InventoryButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject tower;
    [SerializeField]
    private Button button;
    [SerializeField]
    private EntityManager entityManager;
    public Inventory inv;
    [SerializeField]
    private TMP_Text text;
    private bool hoveringOver;
    public int price;
    [SerializeField]
    private LevelManager levelManager;
    [SerializeField]
    private UpgradeManager upgradeManager;

    // Start is called before the first frame update
    void Start()
    {
        button.onClick.AddListener(() => {
            SetSelfAsCurrentTower();
        });
        text.text = "";
        button.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.E) && hoveringOver && IsOccupied()) {
            levelManager.GivePlayerGold(price);
            upgradeManager.RemoveTower(tower);
            RemoveTower();
        }
    }

    public void AssignTower(GameObject t, int price) {
        tower = t;
        Tower to = t.GetComponent<Tower>();
        // The label drops the clone suffix and adds the level, so a tower named Archer(Clone) at
        // level 2 shows Archer (2).
        this.text.text = t.name.Replace("(Clone)", "");
        this.text.text = this.text.text + " (" + to.level.ToString() + ")";
        this.price = price;
        button.enabled = true;
        // Registered for upgrades as soon as it enters the slot.
        upgradeManager.AddTower(t);
    }

    public bool IsOccupied() {
        return tower != null;
    }

    public void SetSelfAsCurrentTower() {
        if (tower != null) {
            entityManager.currentSelectedButton = this;
        }
    }

    public void RemoveTower() {
        // Also removes it from the shared Inventory list, which frees room for AbleToAddTower.
        inv.towers.Remove(tower);
        tower = null;
        text.text = "";
        button.enabled = false;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        hoveringOver = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        hoveringOver = false;
    }
}
