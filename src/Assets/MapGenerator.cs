using System.Collections.Generic;
using UnityEngine;

public class MapGenerator : MonoBehaviour
{
    // 20 x 20, indexed [x, y]: 1 on the path, 0 elsewhere
    public static int[,] intMap;
    // the path's tiles in walking order
    public static List<GameObject> pathTiles;

    [SerializeField] private GameObject pathTile;
    [SerializeField] private GameObject towerTile;

    private static System.Random rnd = new System.Random();

    // Awake, so that the map exists before WaveManager.Start reads it
    void Awake()
    {
        intMap = new int[20, 20];
        pathTiles = new List<GameObject>();

        // from a random column of the top row, step down or sideways onto unused cells until the bottom row
        int x = rnd.Next(20);
        int y = 0;
        AddPathTile(x, y);
        while (y < 19)
        {
            int side = rnd.Next(3) - 1;
            if (side == 0 || x + side < 0 || x + side > 19 || intMap[x + side, y] == 1)
            {
                y++;
            }
            else
            {
                x += side;
            }
            AddPathTile(x, y);
        }

        for (int i = 0; i < 20; i++)
        {
            for (int j = 0; j < 20; j++)
            {
                if (intMap[i, j] == 0)
                {
                    Instantiate(towerTile, TilePosition(i, j), Quaternion.identity);
                }
            }
        }
    }

    void AddPathTile(int x, int y)
    {
        intMap[x, y] = 1;
        pathTiles.Add(Instantiate(pathTile, TilePosition(x, y), Quaternion.identity));
    }

    Vector3 TilePosition(int x, int y)
    {
        return new Vector3(10 * x, 190 - 10 * y, 0);
    }
}
