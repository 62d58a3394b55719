using UnityEngine;

public class Projectile : MonoBehaviour
{
    public int speed = 100;

    public Enemy enemy;
    public BasicTower tower;

    void Start()
    {
        if (this.transform != null)
        {
            Vector3 offset = new Vector3(0, 0, -1);
            // Starts at the tower, one unit in front on z.
            this.transform.position = tower.transform.position + offset;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Homes in: the target's position is read again every frame.
        float step = speed * Time.deltaTime;

        // If the projectile, enemy and tower still exist, move the ball towards the enemy
        if (enemy != null && this.gameObject != null && this.transform != null && enemy.transform != null && tower != null)
        {
            this.transform.position = Vector3.MoveTowards(this.transform.position, enemy.transform.position, step);
            // Destroy the ball and deal damage when it reaches the target
            if (this.transform.position == enemy.transform.position)
            {
                tower.DealDamage(enemy);
                Destroy(this.gameObject);
            }
        }
        else//destroy if error
        {
            // Unity's null check is also true for destroyed objects, so a dead enemy or a sold
            // tower ends the projectile without damage.
            if (this.gameObject != null)
            {
                Destroy(this.gameObject);
            }
        }
    }
}
