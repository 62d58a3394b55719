/*
 * Support enemy that, besides the usual NormalEnemy behavior, heals every enemy collider on
 * enemyLayer within healRadius by healAmount once per healInterval seconds. It keeps two separate
 * timers: lastHeal for its own regeneration, which stays off because regen is 0, and lastHealTime
 * for the area heal.
 */
using UnityEngine;

public class HealingEnemy : NormalEnemy, Enemy
{
    public int healAmount = 30;
    public float healInterval = 1f;
    public float healRadius = 10f;
    public LayerMask enemyLayer;

    private float lastHealTime;

    // Start is called before the first frame update
    void Start()
    {
        health = 120;
        base.Start();

        armor = 10f;
        magicResist = 50f;

        moveSpeed = 6f;

        regen = 0;
        regenTime = 1f;
    }

    void Update() 
    {
        base.Update();

        if (regen > 0 && lastHeal + regenTime <= Time.time)
        {
            Heal(regen);
            lastHeal = Time.time;
        }

        // The area heal has its own clock, so it runs every healInterval seconds whether or not
        // self-regeneration is enabled.
        if (Time.time >= lastHealTime + healInterval)
        {
            HealNearbyEnemies();
            lastHealTime = Time.time;
        }

        Vector3 targetPostitionOffset = new Vector3(0, 5, 0); // Adjust the offset as needed
        ownHealthBar.transform.position = Vector3.MoveTowards(ownHealthBar.transform.position, transform.position + targetPostitionOffset, moveSpeed * Time.deltaTime);
    }

    private void HealNearbyEnemies()
    {
        Debug.Log("trying to heal");
        // The circle can include this enemy's own collider if it sits on enemyLayer, so it may
        // heal itself too; each target's Heal caps at its maxHealth.
        Collider2D[] nearbyEnemies = Physics2D.OverlapCircleAll(transform.position, healRadius, enemyLayer);

        foreach (Collider2D enemyCollider in nearbyEnemies)
        {
            Debug.Log("heal" + enemyCollider);
            Enemy enemy = enemyCollider.GetComponent<Enemy>();

            if (enemy != null)
            {
                Debug.Log(" healing ");
                enemy.Heal(healAmount);
            }
        }
    }
}
