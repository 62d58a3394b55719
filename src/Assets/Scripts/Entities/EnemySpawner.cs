/*
 * Finds the path entry in map row 0, then spawns the first enemy prefab there every spawnInterval
 * seconds for the rest of the scene, and relays enemy death and escape events to the
 * EntityManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    public List<GameObject> enemyPrefab;
    public GameObject spawnPoint;
    public GameObject entityManagerGameObject; // Reference to the entityManager
    private EntityManager entityManager; // This will get the entity manager
    private int spawnInterval = 5;

    void Start()
    {
        entityManager = entityManagerGameObject.GetComponent<EntityManager>();
        for (int i = 0; i < 20; i++) {
            // Scans x 0 to 19, and the last column holding 1 wins; a match at column 3 puts the
            // spawn at x = 30.
            if (MapGenerator.intMap[i,0] == 1) {
                spawnPoint.transform.position = new Vector3(i*10, 0);
            }
        } 
        StartCoroutine(SpawnEnemies());
        
    }

    IEnumerator SpawnEnemies()
    {
        for (int i = 0; i < 20; i++) {
            if (MapGenerator.intMap[i,0] == 1) {
                // StartCoroutine runs this up to the first yield inside Start, so this y = 190
                // placement replaces the one set in Start before the first enemy appears.
                spawnPoint.transform.position = new Vector3(i*10, 190);
            }
        } 
        while (true)
        {
            // Only enemyPrefab[0] is spawned; the loop ends only when the coroutine stops or this
            // object is destroyed.
            Instantiate(enemyPrefab[0], spawnPoint.transform.position, Quaternion.identity);
            // wait for spawninterval second(s)
            yield return new WaitForSeconds(spawnInterval);
        }
    }

    public void EnemyDied(int xpAmount, int goldAmount) {
        entityManager.EnemySpawnerRecognizedDeath(xpAmount,goldAmount);
    }

    public void EnemySurpassed(int damageToPlayer) {
        entityManager.EnemySpawnerRecognizedSurpassing(damageToPlayer);
    }
}
