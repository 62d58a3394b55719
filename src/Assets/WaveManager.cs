/*
 * Spawns waves of enemies when a button is pressed and passes enemy deaths and escapes on to
 * EntityManager. StartWavesManually starts a wave only when none is spawning. SpawnWave then runs
 * as a coroutine, placing enemies group by group at a spawn point found from the first row of
 * MapGenerator.intMap and updating the button text. isWaveActive clears when the last enemy is
 * spawned, not when enemies die.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

[System.Serializable]
public class Wave
{
    public List<EnemySpawnData> enemies;
    /// <summary>
    /// Gives the total number of enemies across all spawn groups, so groups of 3 and 2 give 5.
    /// </summary>
    public int enemyWaveCount()    {
        int x=0;
        foreach (EnemySpawnData spawnEnemies in enemies)
        {
            x += spawnEnemies.enemyCount;
        }
        return x;
    }
}

[System.Serializable]
public class EnemySpawnData
{
    public GameObject enemyPrefab;
    public int enemyCount;
    public float spawnInterval;
}

public class WaveManager : MonoBehaviour
{
    public List<Wave> waves;
    public bool allEnemiesspawned;
    public int currentWaveIndex = 0;
    private bool isWaveActive = false;
    public TMP_Text waveButtonText;
    public TMP_Text WaveCount;
    public GameObject spawnPoint;
    public GameObject entityManagerGameObject;
    private EntityManager entityManager;

    private void Start()
    {
        entityManager =  entityManagerGameObject.GetComponent<EntityManager>();
        for (int i = 0; i < 20; i++)
        {
            // Scans 20 columns of row 0. The last column holding 1 sets the spawn x to the column
            // times 10.
            if (MapGenerator.intMap[i, 0] == 1)
            {
                spawnPoint.transform.position = new Vector3(i * 10, 0);
            }
        }
    }
    private void Update()
    {
        WaveCount.text = "Wave: " + currentWaveIndex;
    }
    private void StartNextWave()
    {
        // The index cycles through 0 to 7, so waves must hold at least eight entries.
        Wave currentWave = waves[currentWaveIndex % 8]; // Logic to determine the current wave
        isWaveActive = true;
        StartCoroutine(SpawnWave(currentWave));
        // Incremented after the coroutine starts, so the wave label shows how many waves have been
        // started.
        currentWaveIndex++;
    }

    private IEnumerator SpawnWave(Wave wave)
    {
        bool firstSpawn = true;
        int enemyWaveCount = wave.enemyWaveCount();
        int spawnedCount = 0;
        // Iterate through the enemy spawn data in the wave
        foreach (EnemySpawnData enemySpawnData in wave.enemies)
        {
            GameObject enemyPrefab = enemySpawnData.enemyPrefab;
            int enemyCount = enemySpawnData.enemyCount;
            for (int i = 0; i < 20; i++)
            {
                if (MapGenerator.intMap[i, 0] == 1)
                {
                    spawnPoint.transform.position = new Vector3(i * 10, 190);
                }
            }
            // Spawn enemies based on the spawn data
            for (int i = 0; i < enemyCount; i++)
            {
                // Only the wave's very first enemy skips the wait. Every later enemy, including
                // the first of a later group, waits its group's spawnInterval.
                if (!firstSpawn)
                {
                    yield return new WaitForSeconds(enemySpawnData.spawnInterval);
                }
                else
                {
                    firstSpawn = false;
                }
                // Instantiate the enemy prefab at the current position
                Instantiate(enemyPrefab, spawnPoint.transform.position, Quaternion.identity);
                // The text is set before the increment, so with 5 enemies it counts down from 5 to
                // 1.
                waveButtonText.text = "Enemies left: " + (enemyWaveCount - spawnedCount);
                spawnedCount++;
            }

        }
        waveButtonText.text = "Start Wave";
        isWaveActive = false;
    }

    // If you want a manual option to start the waves, you can call this method
    public void StartWavesManually()
    {
        if (!isWaveActive)
        {
            StartNextWave();
        }
    }
    public void EnemyDied(int xpAmount, int goldAmount, bool dropsItem)
    {
        entityManager.EnemySpawnerRecognizedDeath(xpAmount, goldAmount);
        if (dropsItem)
        {
            entityManager.GiveItem();
        }
    }

    public void EnemySurpassed(int damageToPlayer)
    {
        entityManager.EnemySpawnerRecognizedSurpassing(damageToPlayer);
    }
}
