using UnityEngine;

public class TowerTile : MonoBehaviour
{
    public GameObject tower;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public bool hasTower()
    {
        return tower!=null;

    }
    public void setTower(GameObject t)
    {
        tower = t;
    }
    /// <summary>
    /// The field is cleared at once, even though Destroy takes effect at the end of the frame. This
    /// means hasTower returns false right away.
    /// </summary>
    public void RemoveTower()
    {
        Destroy(this.tower);
        this.tower = null;
    }
}
