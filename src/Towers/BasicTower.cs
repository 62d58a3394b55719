/*
 * Holds the behaviour shared by towers. UpdateBuffedStats derives the current stats from base
 * values plus buffs. AutoAttack finds targets in range and either fires projectiles or hits
 * directly, and DealDamage applies crits and effects tied to a tower's name. Subclasses set their
 * base stats in Start, call UpdateBuffedStats and AutoAttack each frame, and record lastAttackTime
 * whenever AutoAttack returns true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BasicTower : MonoBehaviour, Tower
{
    public string name { get; set; } = "Basic Tower";


    public RaceTrait raceTrait { get; set; }
    public ClassTrait classTrait { get; set; }

    public List<GameObject> gameObjects = new List<GameObject>();


    public int basedamage { get; set; } = 20;
    public int damage { get; set; } = 20;
    public int crit = 5;

    [SerializeField] public GameObject manaBar;

    public int level { get; set; } = 1;
    public int cost { get; set; }

    public float baserange { get; set; } = 50;
    public float range { get; set; } = 50;
    public int basemaxmana = 50;
    public int maxMana = 50;
    public int mana { get; set; }

    public bool ranged { get; set; } = true;
    public DamageType damageType { get; set; }
    public bool multiHit { get; set; }
    public List<Item> items = new List<Item>();
    public float lastAttackTime { get; set; }
    public float attackCooldown { get; set; } = 2.0f;
    public float baseattackCooldown { get; set; } = 2.0f;

    public int damagebuff;
    public int maxmanabuff;
    public float rangebuff;
    public float attspeedbuff;


    public LineRenderer line;
    public GameObject projectile;

    public Enemy currentEnemy;

    [SerializeField] private PanelOpener panelOpener;

    private static System.Random rnd = new System.Random();

    public void HandleTowerSold()
    {
        foreach(var go in gameObjects)
        {
            Destroy(go);
        }
    }

    /// <summary>
    /// Cost becomes three times itself minus one, so 1 becomes 2 and 5 becomes 14. Subclasses call
    /// this and then double their base damage.
    /// </summary>
    public virtual void Upgrade()
    {
        level = 2;
        cost = cost * 3 - 1;
    }

    /// <summary>
    /// Returns true only when an attack was made, leaving the caller to record lastAttackTime.
    /// </summary>
    public bool AutoAttack(int damage)
    {
        Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, range);
        // Scan from the farthest to the nearest, so that each enemy is the nearest yet and the list ends with the three nearest
        float[] negativeDistances = Array.ConvertAll(colliders, c => -Vector3.Distance(transform.position, c.transform.position));
        Array.Sort(negativeDistances, colliders);
        float nearestDistance = Mathf.Infinity;
        Enemy nearestEnemy = null;

        // Create a list to store nearby enemies
        List<Enemy> nearbyEnemies = new List<Enemy>();

        // Find the nearest enemy with the "Enemy" script attached that this tower can hit
        foreach (Collider2D collider in colliders)
        {
            Enemy enemy = collider.GetComponent<Enemy>();
            // Melee towers ignore flying enemies. Because colliders arrive farthest first, each
            // qualifying enemy is nearer than the previous one. An enemy at exactly the same
            // distance fails the check below and is skipped.
            if (enemy != null && enemy.transform != null && (ranged || !enemy.isFlying))
            {
                float distance = Vector3.Distance(this.transform.position, enemy.transform.position);
                if (distance < nearestDistance)
                {
                    nearestDistance = distance;
                    nearestEnemy = enemy;
                    currentEnemy = enemy;

                    // Add the nearest enemy to the nearbyEnemies list
                    if (nearbyEnemies.Count < 3)
                    {
                        nearbyEnemies.Add(enemy);
                    }
                    else
                    {
                        // If the nearbyEnemies list is already full, remove the oldest enemy and add the new one
                        nearbyEnemies.RemoveAt(0);
                        nearbyEnemies.Add(enemy);
                    }
                }
            }
        }

        // Attacks only once the cooldown since lastAttackTime has passed. Multi-hit towers fire up
        // to three projectiles; others fire one at the nearest enemy.
        if (nearestEnemy != null && (Time.time > lastAttackTime + attackCooldown))
        {
            if (ranged)
            {
                if (multiHit)
                {
                    // Loop through the nearby enemies and attack each one
                    foreach (Enemy enemy in nearbyEnemies)
                    {
                        SpawnProjectile(enemy);
                    }
                }
                else
                {
                    // Attack the nearest enemy
                    SpawnProjectile(nearestEnemy);
                }

                return true;
            }
            else if (!ranged && !nearestEnemy.isFlying)
            {
                DealDamage(nearestEnemy);

                return true;
            }
        }

        return false;
    }

    public void AddItem(Item i)
    {
        ApplyItemAttributes(i);
        items.Add(i);
    }

    /// <summary>
    /// The cooldown scales down multiplicatively: 2 s with an attack speed of 0.25 becomes 1.5 s,
    /// and each further item scales the new value.
    /// </summary>
    public void ApplyItemAttributes(Item i)
    {
        basedamage += i.damage;

        baseattackCooldown = baseattackCooldown * (1 - i.attackSpeed);
    }

    public virtual void DealDamage(Enemy enemy)
    {
        // Next(100) yields 0 to 99, so a crit value of 5 gives a 5 in 100 chance of double damage.
        if(rnd.Next(100) < crit)
        {
            enemy.TakeDamage(2 * damage, damageType);
        }
        else enemy.TakeDamage(damage, damageType);

        // Damage-over-time and slow effects are chosen by the tower's display name, so renaming
        // those towers drops the effect.
        if (this.name == "Dot Tower")
        {
            enemy.ApplyDot();
        }
        if (this.name == "Slow Tower")
        {
            enemy.ApplySlow();
        }
    }

    /// <summary>
    /// The projectile places itself at the tower in its own Start and calls this tower's DealDamage
    /// when it reaches the enemy.
    /// </summary>
    public void SpawnProjectile(Enemy enemy)
    {
        GameObject prefabInstance = Instantiate(projectile);

        Projectile projScript = prefabInstance.GetComponent<Projectile>();

        projScript.tower = this;
        projScript.enemy = enemy;
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    public void DrawCircle(int steps, float radius)
    {
        line.positionCount = steps;

        for (int i = 0; i < steps; i++)
        {
            // Points are spaced evenly around the full circle at z = -1. With 4 steps and radius
            // 50 they sit 50 units right of, above, left of and below the tower.
            float rad = (float)i / steps * 2 * Mathf.PI;

            var x = 1 * Mathf.Cos(rad);
            var y = 1 * Mathf.Sin(rad);

            float posX = (x * radius) + transform.position.x;
            float posY = (y * radius) + transform.position.y;

            Vector3 pos = new Vector3(posX, posY, -1);

            line.SetPosition(i, pos);
        }
    }

    private void OnMouseDown()
    {
        panelOpener.OpenPanel(this);
    }

    // Update is called once per frame
    void Update()
    {
        UpdateBuffedStats();
        
    }

    public void UpdateBuffedStats()
    {
        damage = basedamage + damagebuff;
        range = baserange + rangebuff;
        // The attack speed buff multiplies the base cooldown, so 2 s times 0.5 gives 1 s. The max
        // mana buff is subtracted, so 50 minus 10 leaves a cap of 40.
        attackCooldown = baseattackCooldown * attspeedbuff;
        maxMana = basemaxmana - maxmanabuff;
    }

    public virtual void UseAbility()
    {
    }
}
