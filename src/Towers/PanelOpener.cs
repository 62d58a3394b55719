/*
 * Shows one info panel at a time for a clicked tower. Opening first closes the previous panel,
 * then turns on the tower's range line and fills a fresh panel from the prefab.
 */
using TMPro;
using UnityEngine;

public class PanelOpener : MonoBehaviour
{
    public TMP_Text dmg;
    public TMP_Text range;
    public TMP_Text towerName;
    public TMP_Text traits;

    public GameObject panel;
    LineRenderer line;

    GameObject openTower;

    public void OpenPanel(BasicTower tower)
    {
        ClosePanel();

        line = tower.GetComponent<LineRenderer>();
        line.enabled = true;
        openTower = tower.gameObject;

        GameObject taskBar = Instantiate(panel, transform.position, Quaternion.identity);
        Transform taskBarBackground = taskBar.transform.GetChild(0);
        // The panel sits 27 units left of and 17 units above the tower. Its first child's children
        // 0 to 4 must be the name, traits, damage, range and damage type texts, in that order.
        taskBar.transform.position = new Vector3(tower.transform.position.x - 27, tower.transform.position.y + 17, -1);

        taskBarBackground.GetChild(0).GetComponent<TMP_Text>().text = tower.name;
        taskBarBackground.GetChild(1).GetComponent<TMP_Text>().text = tower.raceTrait.ToString() + " " + tower.classTrait.ToString();
        taskBarBackground.GetChild(2).GetComponent<TMP_Text>().text = "Damage: "+tower.damage.ToString();
        taskBarBackground.GetChild(3).GetComponent<TMP_Text>().text = "Range: "+tower.range.ToString();
        taskBarBackground.GetChild(4).GetComponent<TMP_Text>().text = tower.damageType.ToString();
    }

    public void ClosePanel()
    {
       if (openTower != null)
        {
            line = openTower.GetComponent<LineRenderer>();
            line.enabled = false;
        }

        // Finds the panel by the name Unity gives an instantiated copy, which is its prefab name
        // followed by (Clone).
        Destroy(GameObject.Find("TowerInfo(Clone)"));
    }
}
