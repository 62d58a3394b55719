/*
 * Merges three copies of the same tower into one upgraded tower. AddTower and RemoveTower maintain
 * towerList, which groups tower objects by name with "(Clone)" removed. When a group reaches
 * three, UpgradeTower keeps the copy with the highest basedamage. It clears the other copies from
 * the inventory, tiles and EntityManager, destroys them and upgrades the copy it kept.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpgradeManager : MonoBehaviour
{
    [SerializeField] private BasePlayer player;
    [SerializeField] private EntityManager entityManager;
    [SerializeField] private LevelManager levelManager;


    public void AddTower(GameObject t)
    {
        List<GameObject> SameTowerObjs;
        string towerName = t.name;
        // Remove "(Clone)" substring
        towerName = towerName.Replace("(Clone)", "");
        if (towerList.TryGetValue(towerName, out SameTowerObjs))
        {
            SameTowerObjs.Add(t);
            // The group is replaced by an empty list after merging, so the upgraded tower is not
            // counted toward another merge of that name.
            if (SameTowerObjs.Count == 3)
            {
                UpgradeTower(SameTowerObjs);
                towerList[towerName] = new List<GameObject>();
            }

        }
        else
        {
            List<GameObject> newTowerList = new List<GameObject> { t };
            towerList.Add(towerName, newTowerList);
        }
    }

    public void RemoveTower(GameObject t)
    {
        List<GameObject> SameTowerObjs;
        string towerName = t.name;
        // Remove "(Clone)" substring
        towerName = towerName.Replace("(Clone)", "");
        if (towerList.TryGetValue(towerName, out SameTowerObjs))
        {
            SameTowerObjs.Remove(t);

        }
    }

    private void UpgradeTower(List<GameObject> towers)
    {
        // Ties keep the earlier tower. For example, basedamage values of 30, 60 and 30 keep the
        // second tower, and if none exceeds 0 the first is kept.
        GameObject maxTower = towers[0];
        int maxAtt = 0;
        foreach (GameObject obj in towers)
        {
            BasicTower t = obj.GetComponent<BasicTower>();
            if (t.basedamage > maxAtt)
            {
                maxTower = obj;
                maxAtt = t.basedamage;
            }
        }
        List<GameObject> towersToDestroy = player.inv.RemoveTowers(towers, maxTower);
        foreach (GameObject tower in towersToDestroy)
        {
            foreach (TowerTile t in entityManager.occupiedTiles)
            {
                // Only tiles holding a discarded tower are cleared, so the kept tower's tile and
                // tower-list entry stay in place.
                if (tower != maxTower)
                {
                    if (t.tower == tower)
                    {
                        t.RemoveTower();
                        entityManager.towers.Remove(tower);
                        entityManager.UpdatedTowerCount();
                    }
                }
            }
        }
        foreach (GameObject obj in towers)
        {
            if (obj != maxTower)
            {
                Destroy(obj);
            }
        }
        BasicTower t2 = maxTower.GetComponent<BasicTower>();
        t2.Upgrade();
        // A kept tower that is absent from the list returned by the inventory is handed to the
        // player again at its cost.
        if (!towersToDestroy.Contains(maxTower))
        {
            levelManager.GivePlayerTower(maxTower, t2.cost);
        }
    }

    private Dictionary<string, List<GameObject>> towerList = new Dictionary<string, List<GameObject>>(); 
}
