using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

// the game's state is static, as in Unity: one game at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the program afresh, as `dotnet run --project play` does, and types a player's commands.
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// Kept so Dispose can put the real console back; otherwise later tests would write into this
    /// test's finished log.
    /// </summary>
    private readonly TextWriter console = Console.Out;
    protected readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        // Output is captured before the game starts, so messages it prints, such as "Not enough
        // Gold", can be asserted on through log.
        Console.SetOut(log);
        Play.Start();
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Play.Command(command);
        }
    }

    /// <summary>
    /// Advances game time in 0.1 second steps and gives up after about the given seconds. The final
    /// check lets a caller tell a met condition from a timeout. For example, 2 seconds means at
    /// most about 20 waits.
    /// </summary>
    protected static bool WaitUntil(Func<bool> condition, float seconds)
    {
        for (float waited = 0; !condition() && waited < seconds; waited += 0.1f)
        {
            Run("wait 0.1");
        }
        return condition();
    }

    protected static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    protected static string Text(string name)
    {
        return Find<TMP_Text>(name).text;
    }

    protected static BasePlayer Player
    {
        get { return Find<BasePlayer>("Player"); }
    }

    protected static WaveManager Waves
    {
        get { return Find<WaveManager>("WaveManager"); }
    }

    protected static GameObject Bench(int slot)
    {
        return Find<InventoryButton>("Bench" + slot).tower;
    }

    // set-up: the shop's own preset of that tower offered on Shop1, which the player buys
    protected static void Buy(string tower)
    {
        ButtonPreset preset = Find<TowerShop>("TowerShop").towerTiers.SelectMany(t => t.buttonPresets).First(p => p.Name == tower);
        Find<ShopButton>("Shop1").ApplyPreset(preset);
        Run("press Shop1");
    }

    // tile (x, y) stands at (10x, 190 - 10y)
    protected static void Click((int x, int y) tile)
    {
        // Row 0 is at the top. For example, tile (3, 2) is clicked at 30 170.
        Run("click " + 10 * tile.x + " " + (190 - 10 * tile.y));
    }

    protected static void Place(int slot, (int x, int y) tile)
    {
        Run("press Bench" + slot);
        Click(tile);
    }

    // set-up: each tower bought and placed on the next tile beside the path
    protected static List<(int x, int y)> PlaceBesidePath(params string[] towers)
    {
        List<(int x, int y)> tiles = TilesBesidePath();
        for (int i = 0; i < towers.Length; i++)
        {
            Buy(towers[i]);
            // The previous tower has just left the bench, so each purchase lands on Bench1.
            Place(1, tiles[i]);
        }
        return tiles;
    }

    protected static TowerTile Tile((int x, int y) tile)
    {
        Vector3 position = new Vector3(10 * tile.x, 190 - 10 * tile.y);
        return Engine.Objects().First(go => go.name == "TowerTile(Clone)" && go.transform.position == position).GetComponent<TowerTile>();
    }

    protected static List<(int x, int y)> Path()
    {
        // Inverse of the mapping in Click: position (30, 170) gives tile (3, 2).
        return MapGenerator.pathTiles.Select(t => ((int)t.transform.position.x / 10, (190 - (int)t.transform.position.y) / 10)).ToList();
    }

    // tower tiles next to the path, nearest its start first
    protected static List<(int x, int y)> TilesBesidePath()
    {
        List<(int x, int y)> tiles = new List<(int x, int y)>();
        foreach ((int x, int y) in Path())
        {
            foreach ((int x, int y) next in new[] { (x - 1, y), (x + 1, y), (x, y - 1), (x, y + 1) })
            {
                // The grid is 20 by 20, and 0 in intMap marks ground a tower can stand on. The
                // Contains check keeps a tile that touches several path tiles from being listed
                // twice.
                if (next.x >= 0 && next.x < 20 && next.y >= 0 && next.y < 20 && MapGenerator.intMap[next.x, next.y] == 0 && !tiles.Contains(next))
                {
                    tiles.Add(next);
                }
            }
        }
        return tiles;
    }

    protected static List<T> Enemies<T>() where T : NormalEnemy
    {
        return Engine.Objects().Select(go => go.GetComponent<T>()).Where(e => e != null).ToList();
    }
}
