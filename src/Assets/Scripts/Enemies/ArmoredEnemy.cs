/*
 * Heavily armored enemy that sets its own stats around the shared NormalEnemy setup, regenerates
 * 20 health every 2 seconds, and lets its health bar trail toward a spot above it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArmoredEnemy : NormalEnemy, Enemy
{
    void Start() {
        // Set before base.Start so the wave multiplier scales it: at wave index 8, 400 becomes
        // 800.
        health = 400;
        base.Start();

        armor = 200f;
        magicResist = 20f;

        moveSpeed = 6f;

        regen = 20;
        regenTime = 2f;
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
        ownHealthBar.transform.position = Vector3.MoveTowards(ownHealthBar.transform.position, transform.position + targetPostitionOffset, moveSpeed * Time.deltaTime);
    }
}
