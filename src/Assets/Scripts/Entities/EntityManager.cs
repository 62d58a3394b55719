/*
 * Holds placed towers and their purchase prices, and turns clicks into placing towers or items and
 * into selling. PlaceTower reads the InventoryButton or ItemButton that those buttons' clicks
 * selected, and clears the selection after use; SellTower refunds the stored price. It also
 * forwards kill rewards and escape damage to the LevelManager and picks random items.
 */
using System.Collections.Generic;
using UnityEngine;

public class EntityManager : MonoBehaviour
{
    // Lists for storing data for different characters
    public List<GameObject> towers = new List<GameObject>();
    /// <summary>
    /// Price paid for each placed tower, keyed by its GameObject; SellTower refunds from here.
    /// </summary>
    private Dictionary<GameObject,int> towerPrices = new Dictionary<GameObject,int>();
    public List<TowerTile> occupiedTiles = new List<TowerTile>();
    public int goldbuff;
    
    private int availableTower = 7;

    public GameObject basicTower;
    public GameObject archerTower;
    public GameObject mageTower;
    [SerializeField]
    private GameObject meleeTower;

    public GameObject levelManagerObject;
    private LevelManager levelManager;
    private List<Item> possibleItems = new List<Item>();

    public InventoryButton currentSelectedButton;
    public ItemButton currentItemButton;

    [SerializeField]
    private UpgradeManager upgradeManager;

    public void PlaceTower(Collider2D tileCollider) {

        Vector3 position = tileCollider.transform.position;
        TowerTile tile = tileCollider.gameObject.GetComponent<TowerTile>();

        // The limit is re-read on every placement, so level-ups take effect at once.
        availableTower = levelManager.GetAmountOfTowers();

        // An item only goes onto a tile that already has a tower; the tower branch below needs an
        // empty tile, so one click does at most one of the two.
        if (tile.hasTower() && currentItemButton != null) {
            tile.tower.gameObject.GetComponent<BasicTower>().AddItem(currentItemButton.item);
            currentItemButton.RemoveItem();
            currentItemButton = null;
        }

        // Needs room under the level's tower limit, an empty tile and a selected inventory tower;
        // the tower object itself moves from the inventory onto the tile.
        if (towers.Count < availableTower && !tile.hasTower() && currentSelectedButton != null) {
            GameObject tower = currentSelectedButton.tower;
            tower.transform.position = new Vector3(position.x, position.y, -1);
            BasicTower bt = tower.GetComponent<BasicTower>();
            bt.DrawCircle(200, bt.range);
            tile.setTower(tower);
            occupiedTiles.Add(tile);
            towers.Add(tower);
            towerPrices[tower] = currentSelectedButton.price;
            // Pushes the new count to the level manager before the inventory slot is cleared.
            UpdatedTowerCount();
            currentSelectedButton.RemoveTower();
            currentSelectedButton = null;
        }
    }

    public void SellTower(Collider2D tileCollider) {

        Vector3 position = tileCollider.transform.position;
        TowerTile tile = tileCollider.gameObject.GetComponent<TowerTile>();

        if (tile.hasTower()) {
            GameObject tower = tile.tower;
            upgradeManager.RemoveTower(tower);
            levelManager.GivePlayerGold(towerPrices[tile.tower]);
            towers.Remove(tile.tower);
            tower.GetComponent<BasicTower>().HandleTowerSold();
            tile.RemoveTower();
            UpdatedTowerCount();
        }

    }
    // Start is called before the first frame update
    void Start()
    {
        levelManager = levelManagerObject.GetComponent<LevelManager>();
        CreateItemArray();
    }

    private void CreateItemArray() {
        Item i = new ASItem();
        Item j = new DamageItem();
        possibleItems.Add(i);
        possibleItems.Add(j);
    }

    void Update() 
    {
        
    }

    public void EnemySpawnerRecognizedDeath(int xpAmount, int goldAmount) {
        levelManager.GivePlayerExperience(xpAmount);
        // goldbuff is added to every kill's gold, so a kill worth 1 with a buff of 2 pays 3.
        levelManager.GivePlayerGold(goldAmount + goldbuff);
    }

    public void EnemySpawnerRecognizedSurpassing(int damage) {
        levelManager.DealDamageToPlayer(damage);
    }


    public void GiveItem() {
        // Uniform pick among the instances made in CreateItemArray, so the same Item object can be
        // handed out more than once.
        System.Random rand = new System.Random();
        int index = rand.Next(possibleItems.Count);
        levelManager.GivePlayerItem(possibleItems[index]);
    }

    public void UpdatedTowerCount() {
        levelManager.SetCurrentAmountOfTowers(towers.Count);
    }
}
