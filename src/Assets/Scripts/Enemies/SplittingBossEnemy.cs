using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Slow, heavily armored boss that always drops an item and, when killed, instantiates
/// numberOfSpawns copies of normalEnemyPrefab around itself before running the normal death.
/// </summary>
public class SplittingBossEnemy : NormalEnemy, Enemy
{
    public GameObject normalEnemyPrefab;
    [SerializeField]
    private EntityManager entityManager;
    public int numberOfSpawns = 4;


    void Start() 
    {
        health = 1000;
        base.Start();
        // Set after base.Start, so the item flag is on for this boss whatever the prefab holds.
        dropsItem = true;

        armor = 150f;
        magicResist = 50f;

        moveSpeed = 4f;

        regen = 30;
        regenTime = 1f;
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

    public override void Die() {
        // Written into the prefab so every copy instantiated below starts at the boss's current
        // path index instead of the first tile.
        normalEnemyPrefab.GetComponent<SpawnedBois>().waypointindex = waypointindex;
        for (int i = 0; i < numberOfSpawns; i++) {
            // insideUnitSphere times 4 scatters spawns within 4 units, including along z.
            Vector3 spawnPosition = transform.position + Random.insideUnitSphere * 4f;

            Instantiate(normalEnemyPrefab, spawnPosition, Quaternion.identity);
        }
        base.Die();
    }   
}
