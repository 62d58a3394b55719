/*
 * Serves as the single entry point through which the buttons and the shop reach the serialized
 * player, mostly by forwarding each call. Rerolling and buying a tower pair a gold check with a
 * follow-up action. The shop reference is set by the shop itself when it starts, so rerolling
 * relies on that.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public GameObject playerGameObj;

    [SerializeField] private BasePlayer player;

    public TowerShop shop;

    private void Start()
    {
        player.SetupPlayer();
    }

    public void GivePlayerGold(int amount)
    {
        player.GetGold(amount);
    }
    public void GivePlayerExperience(int amount)
    {
        player.GainExperience(amount);
    }
    public void DealDamageToPlayer(int amount)
    {
        player.GetDamage(amount);
    }
    public int GetPlayerLevel()
    {
        return player.level;
    }
    /// <summary>
    /// A reroll costs 2 gold, and the shop is regenerated only when that gold was actually spent.
    /// </summary>
    public void PlayerReroll()
    {
        if (player.SpendGold(2))
        {
            shop.GenerateShop();
        }
    }
    public int GetAmountOfTowers()
    {
        return player.CurrentAmountOfTowers();
    }
    public void SetCurrentAmountOfTowers(int amount)
    {
        player.SetCountOfPlacedTowers(amount);
    }
    public bool RemovePlayerGold(int amount)
    {
        return player.SpendGold(amount);
    }
    public void GivePlayerItem(Item i)
    {
        player.AddItemToInv(i);
    }
    public void GivePlayerTower(GameObject t, int p)
    {
        player.AddTowerToInv(t, p);

    }
    /// <summary>
    /// Inventory space is checked before any gold is taken, so a full inventory never costs gold.
    /// The price is also handed to the inventory along with the tower, and the method returns true
    /// only when both steps succeed.
    /// </summary>
    public bool BuyTower(int amount, GameObject t)
    {
        if(player.AbleToAddTowerToInv())
        {
            if (RemovePlayerGold(amount))
            {
                GivePlayerTower(t, amount);
                return true;
            }
        }
        else Debug.Log("too much towers in inv");
        return false;
    }
}
