/*
 * Fast, lightly protected enemy marked as flying; it keeps base health, has no regeneration step,
 * and each frame only runs the shared update plus the health bar trailing.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlyingEnemy : NormalEnemy, Enemy
{
    void Start() 
    {
        base.Start();

        isFlying = true;
        moveSpeed = 60f;
        magicResist = 10f;
        armor = 10f;
    }
    
    void Update()
    {
        base.Update();
        Vector3 targetPostitionOffset = new Vector3(0, 5, 0); // Adjust the offset as needed
        ownHealthBar.transform.position = Vector3.MoveTowards(ownHealthBar.transform.position, transform.position + targetPostitionOffset, moveSpeed * Time.deltaTime);
    }
}
