/*
 * Enemy that the splitting boss spawns on death; it has 120 base health scaled by wave, 75 armor,
 * speed 15, and regenerates 13 health each second while trailing its health bar like the others.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpawnedBois : NormalEnemy, Enemy
{
    void Start()
    {
        health = 120;
        base.Start();

        armor = 75f;
        magicResist = 50f;

        moveSpeed = 15f;

        regen = 13;
        regenTime = 1f;
    }

    void Update() 
    {
        base.Update();

        if(regen > 0 && lastHeal + regenTime <= Time.time)
        {
            Heal(regen);
            lastHeal = Time.time;
        }

        Vector3 targetPostitionOffset = new Vector3(0, 5, 0); // Adjust the offset as needed

        ownHealthBar.transform.position = Vector3.MoveTowards(ownHealthBar.transform.position, transform.position + targetPostitionOffset, moveSpeed * Time.deltaTime);
    }
}
