/*
 * Shared enemy behavior: Start spawns a health bar and scales health by wave, and each frame
 * Update ticks damage over time, walks the map path and recomputes slow. Damage comes from trigger
 * overlaps with named tower effects or direct TakeDamage calls, is reduced by armor or magic
 * resist, and updates the bar fill. Subclasses set health before calling Start so it gets scaled,
 * and set speed and resistances after it; reaching the path end costs the player 10 and removes
 * the enemy without Die.
 */
using UnityEngine;
using UnityEngine.UI;

public class NormalEnemy : MonoBehaviour, Enemy
{
    public int health { get; set; } = 100;
    public float armor { get; set; } = 50;
    public float magicResist { get; set; } = 50;
    public int tier { get; set; } = 1;
    public float moveSpeed { get; set; } = 10;
    /// <summary>
    /// Unslowed speed, captured from moveSpeed on the first CheckSlow while it is still 0.
    /// </summary>
    private float standardMoveSpeed { get; set; }
    [SerializeField]
    private Transform[] waypoints;
    /// <summary>
    /// Index into MapGenerator.pathTiles of the tile currently being walked to.
    /// </summary>
    public int waypointindex;
    /// <summary>
    /// Damage-over-time stacks; each stack adds 3 true damage per tick.
    /// </summary>
    public int dotStacks;
    public int regen { get; set; }
    public float regenTime{ get;set; }
    public Transform transform { get; set; }
    public Transform target;
    private float lastAOEDamageTime { get; set; }

    private float lastArrowAoeDamageTime { get; set; }

    private float lastDotApplyTime { get; set; }

    private float lastDotDamageTime { get; set; }

    private float lastSlowApplied { get; set; }

    private EnemySpawner enemySpaner;
    public Transform prevPos;
    public float lastHeal;
    private WaveManager waveManager;
    public GameObject healthBar;
    public GameObject ownHealthBar;
    private Canvas canvasHealth;
    public bool isFlying { get; set; } = false;
    public float maxHealth;
    private Image redImage;
    public bool dropsItem;

    // Start is called before the first frame update
    public void Start()
    {   
        transform = GetComponent<Transform>();

        ownHealthBar = Instantiate(healthBar, transform, worldPositionStays: true);
        canvasHealth = ownHealthBar.GetComponent<Canvas>();  
        // The child named Green is the fill image; its fillAmount tracks health / maxHealth.
        redImage = canvasHealth.transform.Find("Green").GetComponent<UnityEngine.UI.Image>();
        
        GameObject waveManagerObject = GameObject.Find("WaveManager");
        Vector3 targetPostitionOffset = new Vector3(0, 5, 0); // Adjust the offset as needed

        ownHealthBar.transform.position = transform.position + targetPostitionOffset;
        waveManager = waveManagerObject.GetComponent<WaveManager>();
        // Integer division steps the multiplier every 8 waves: indices 0 to 7 give x1, 8 to 15
        // give x2, so 100 health at index 10 becomes 200.
        health = health * (waveManager.currentWaveIndex / 8 + 1);
        // Taken after scaling, so Heal can refill up to the scaled value.
        maxHealth = health;
    }

    // Update is called once per frame
    public void Update()
    {
        CheckDot();
        MoveTowardsTarget();
        CheckSlow();
    }

    void OnTriggerStay2D(Collider2D col)
    {
        // Effects are matched by their instantiated object name; each timed effect has its own
        // cooldown so a lingering overlap ticks instead of hitting every physics step.
        if(col.gameObject.name == "FireAOE(Clone)")
        {
            if(Time.time > lastAOEDamageTime + 0.5)
            {
                TakeDamage(20,DamageType.Magical);
                lastAOEDamageTime = Time.time;
            }
        }  
        if(col.gameObject.name == "AoeArrow(Clone)")
        {
            if(Time.time > lastArrowAoeDamageTime + 1)
            {
                TakeDamage(40,DamageType.Physical);
                lastArrowAoeDamageTime = Time.time;
            }
        } 
        // Crowfeet deal one physical hit and are consumed, so no cooldown is needed.
        if(col.gameObject.name == "Crowfeet(Clone)")
        {
            TakeDamage(20,DamageType.Physical);
            Destroy(col.gameObject);
        }
    }

    public void CheckDot()
    {
        // All stacks expire together 5 seconds after the last ApplyDot; with 4 stacks still live,
        // every 2 seconds deals 12 true damage.
        if (Time.time > lastDotApplyTime + 5f)
        {
            dotStacks = 0;
        }
        if(dotStacks > 0) 
        {
            if (Time.time > lastDotDamageTime + 2f)
            {
                TakeDamage(3 * dotStacks, DamageType.True);
                lastDotDamageTime = Time.time;
            }
        }
    }

    public void CheckSlow()
    {
        // Skipped once captured, so later slows scale from the original speed instead of
        // compounding.
        if (standardMoveSpeed == 0)
        {
            standardMoveSpeed = moveSpeed;
        }
        // A slow lasts 2 seconds from the latest ApplySlow; a speed of 6 drops to 4.5 meanwhile.
        if(Time.time < lastSlowApplied + 2f)
        {
            moveSpeed = standardMoveSpeed * 0.75f;
        }
        else
        {
            moveSpeed = standardMoveSpeed;
        }
    }

    public void Heal(int amount)
    {
        // No heal at or above maxHealth; the clamp below also trims overshoot, e.g. 390 + 20 at a
        // max of 400 ends at 400.
        if (amount > 0 && health < maxHealth)
        {
            health = health + amount;
        }
        health = (int)Mathf.Min(health, maxHealth);
        redImage.fillAmount = health / maxHealth;
    }

    public void TakeDamage(int damage, DamageType damageType)
    {
        // Reduction is 100/(100 + resist): armor 50 gives 2/3, so a 40 physical hit becomes
        // (int)26.67 = 26. True damage skips both factors.
        float damageFactor_Physical = 100f/(100f + armor);
        float damageFactor_Magic = 100f/(100f + magicResist);
        int newDamage = damage;
        if (damageType == DamageType.Physical)
        {
            newDamage = (int)(newDamage * damageFactor_Physical);
        } else if (damageType == DamageType.Magical)
        {
            newDamage = (int)(newDamage * damageFactor_Magic);
        }

        newDamage = Mathf.Max(newDamage, 0);
        health-=newDamage;
        redImage.fillAmount = health / maxHealth;
        // only the hit that takes the last health kills: a second hit in the same frame finds it dead already
        if (health <= 0 && health + newDamage > 0) {
            Die();
        }
    }

    public virtual void Die() {
        // Reports the kill with 1 XP and 1 gold, and whether an item drops.
        waveManager.EnemyDied(1, 1, dropsItem);
        
        Destroy(gameObject);
        Destroy(ownHealthBar);
    }

    public void MoveTowardsTarget()
    {

        // MoveTowards lands exactly on the target once it is within reach, which lets the equality
        // test below advance the index.
        if (waypointindex <= MapGenerator.pathTiles.Count - 1)
        {
            transform.position = Vector3.MoveTowards(transform.position, MapGenerator.pathTiles[waypointindex].transform.position, moveSpeed * Time.deltaTime);

            if (transform.position == MapGenerator.pathTiles[waypointindex].transform.position) {
                waypointindex++;
            }
        } else {
            // Past the last tile the player takes 10 damage and the enemy is removed without Die,
            // so no kill reward is reported.
            waveManager.EnemySurpassed(10);
            Destroy(gameObject);
        }
    }

    public void ApplyDot() {
        dotStacks++;
        lastDotApplyTime = Time.time;
    }

    public void ApplySlow()
    {
        lastSlowApplied = Time.time;
    }
}
