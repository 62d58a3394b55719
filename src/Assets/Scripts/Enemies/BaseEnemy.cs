/*
 * Enemy that keeps NormalEnemy's default stats and adds the shared per-frame extras: timed
 * regeneration when regen is above 0, and a health bar eased toward 5 units above it.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseEnemy : NormalEnemy, Enemy
{
    void Start() {
        base.Start();
    }

    void Update() 
    {
        base.Update();

        if(regen > 0 && lastHeal + regenTime <=Time.time)
        {
            Heal(regen);
            lastHeal = Time.time;
        }

        Vector3 targetPostitionOffset = new Vector3(0, 5, 0); // Adjust the offset as needed

        // The bar moves at most moveSpeed * deltaTime per frame, so it catches up at the enemy's
        // own speed cap.
        ownHealthBar.transform.position = Vector3.MoveTowards(ownHealthBar.transform.position, transform.position + targetPostitionOffset, moveSpeed * Time.deltaTime);
    }   
}
