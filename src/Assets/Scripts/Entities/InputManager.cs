/*
 * Polls input each frame. A left click places a selected tower or item on any tower tile under the
 * cursor and, if no tower was hit, hides every tower's range line and closes the panel. E sells
 * the tower on the tile under the cursor, and Escape toggles the exit menu.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
    private bool isTowerSelected = false;
    public EntityManager entityManager;
    public PanelOpener panelOpener;
    [SerializeField]
    private ExitMenu exitMenu;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            
            isTowerSelected = false; // Reset the flag.

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Every 2D collider along the ray up to 1500 units is handled, so overlapping tiles
            // and towers are all processed by one click.
            RaycastHit2D[] hits = Physics2D.GetRayIntersectionAll(ray, 1500f);

            foreach (RaycastHit2D hit in hits)
            {
                Collider2D col = hit.collider;
                if (col.name.Contains("TowerTile"))
                {
                    entityManager.PlaceTower(col);
                } 

                // A click that hits a tower keeps range lines and the panel open.
                BasicTower tower = col.gameObject.GetComponent<BasicTower>();
                if (tower != null)
                {
                    isTowerSelected = true;
                }
            }   
            
            if(!isTowerSelected)
            {
                foreach (GameObject towerGameObject in entityManager.towers)
                {
                    BasicTower tower = towerGameObject.GetComponent<BasicTower>();
                    if (tower.line.enabled == true)
                    {
                        tower.line.enabled = false;
                    }
                }

                panelOpener.ClosePanel();
            }
        }

        // The E key also drives InventoryButton, which sells a hovered inventory tower, so one
        // press can be handled in both places.
        if (Input.GetKeyDown(KeyCode.E)) {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit2D[] hits = Physics2D.GetRayIntersectionAll(ray, 1500f);

            foreach (RaycastHit2D hit in hits)
            {
                Collider2D col = hit.collider;
                if (col.name.Contains("TowerTile"))
                {
                    entityManager.SellTower(col);
                }
            } 
        }

        if (Input.GetKeyDown(KeyCode.Escape)) {
            exitMenu.TriggerEscape();
        }
    }
}
