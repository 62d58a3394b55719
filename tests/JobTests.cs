/*
 * Plays the game through GameTest's typed commands, one player-facing job per test: the start
 * screen and exit, the generated map, the HUD, the shop, the bench and placing on tiles, selling,
 * merging, traits, waves, enemy kinds, towers and abilities, boss items and the exit menu. Most
 * tests press Start first. Where reaching a state by play would take long, they set it directly
 * through Player.gold, Waves.currentWaveIndex or LevelManager calls. Game time moves forward with
 * "wait" commands, and WaitUntil polls in steps of 0.1 seconds up to a limit, so its result is
 * always asserted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test a job of the game, through the commands a player types.
public class JobTests : GameTest
{
    [Fact]
    public void Start_opens_the_game()
    {
        Run("press Start");
        Assert.Equal("100", Text("Life"));
        Assert.Equal("Level: 1", Text("Level"));
        Assert.Equal("XP: 0 / 10", Text("XP"));
        Assert.Equal("5", Text("Gold"));
        Assert.Equal("Tower: 0 / 4", Text("Towers"));
        Assert.Equal("Wave: 0", Text("WaveCount"));
        Assert.Equal("Start Wave", Text("WaveStart"));
        // Each of the five shop slots opens with an offer. A slot's name text is empty only once
        // that offer is bought, as Buying_an_offer_puts_it_on_the_bench shows.
        Assert.All(Enumerable.Range(1, 5), i => Assert.NotEqual("", Text("Shop" + i + "Name")));
    }

    [Fact]
    public void Exit_quits()
    {
        Run("press Exit");
        // Pressing Exit must set Engine.quit, which the exit-menu test also expects to stay false
        // until Yes is pressed while the menu is open.
        Assert.True(Engine.quit);
    }

    [Fact]
    public void The_map_has_a_path_from_top_to_bottom_and_tower_tiles_elsewhere()
    {
        Run("press Start");
        List<(int x, int y)> path = Path();
        Assert.Equal(0, path[0].y);
        Assert.Equal(19, path.Last().y);
        for (int i = 1; i < path.Count; i++)
        {
            // Successive path cells differ by exactly one horizontal or vertical step. For (3, 4)
            // then (4, 4) the sum is 1 + 0, while a diagonal step would give 2 and a repeated cell
            // 0.
            Assert.Equal(1, Math.Abs(path[i].x - path[i - 1].x) + Math.Abs(path[i].y - path[i - 1].y));
        }
        // No cell repeats. MapGenerator secures this by stepping sideways only onto cells not yet
        // marked 1, and every downward step enters a new row.
        Assert.Equal(path.Count, path.Distinct().Count());
        List<Vector3> towerTiles = Engine.Objects().Where(go => go.GetComponent<TowerTile>() != null).Select(go => go.transform.position).ToList();
        // Each of the 400 cells that is off the path carries one tower tile, so a 27-cell path
        // leaves 373.
        Assert.Equal(400 - path.Count, towerTiles.Count);
        for (int x = 0; x < 20; x++)
        {
            for (int y = 0; y < 20; y++)
            {
                // intMap and the tiles' positions must agree cell by cell, using the same (10x,
                // 190 - 10y) layout as GameTest.Click.
                Assert.Equal(path.Contains((x, y)) ? 1 : 0, MapGenerator.intMap[x, y]);
                Assert.Equal(!path.Contains((x, y)), towerTiles.Contains(new Vector3(10 * x, 190 - 10 * y)));
            }
        }

        Run("press WaveStart");
        // With no towers placed, a started wave must reach the path's end and cost life within 200
        // seconds.
        Assert.True(WaitUntil(() => Text("Life") != "100", 200));
    }

    [Fact]
    public void The_hud_follows_the_player()
    {
        Run("press Start");
        LevelManager levelManager = Find<LevelManager>("LevelManager");
        // LevelManager is called directly rather than through play, and the texts are read after a
        // 0.1-second wait: 100 - 10, 5 + 3 and 0 + 4.
        levelManager.DealDamageToPlayer(10);
        levelManager.GivePlayerGold(3);
        levelManager.GivePlayerExperience(4);
        Run("wait 0.1");
        Assert.Equal("90", Text("Life"));
        Assert.Equal("8", Text("Gold"));
        Assert.Equal("XP: 4 / 10", Text("XP"));
    }

    [Fact]
    public void Buying_an_offer_puts_it_on_the_bench()
    {
        Run("press Start");
        // The offer is random, so its name and cost are read before buying and the expected gold
        // is worked from them: a cost of 2 leaves 3 of the starting 5.
        string name = Text("Shop1Name");
        int cost = int.Parse(Text("Shop1Cost"));
        Run("press Shop1");
        Assert.Equal("", Text("Shop1Name"));
        Assert.Equal("", Text("Shop1Cost"));
        Assert.Equal((5 - cost).ToString(), Text("Gold"));
        // A bench slot shows the tower's name with its level in brackets, and a merge raises that
        // to (2).
        Assert.Equal(name + " (1)", Text("Bench1"));
    }

    [Fact]
    public void Reroll_draws_new_offers_for_two_gold()
    {
        // Buying first empties Shop1, so the next assert shows that a reroll refills a bought
        // slot.
        Run("press Start", "press Shop1");
        int gold = Player.gold;
        Run("press Reroll");
        Assert.NotEqual("", Text("Shop1Name"));
        Assert.Equal((gold - 2).ToString(), Text("Gold"));

        // With 1 gold a reroll is refused. Gold and all five offers stay as they were, and the log
        // gives the reason.
        Player.gold = 1;
        string offers = string.Join(",", Enumerable.Range(1, 5).Select(i => Text("Shop" + i + "Name")));
        Run("press Reroll");
        Assert.Equal("1", Text("Gold"));
        Assert.Equal(offers, string.Join(",", Enumerable.Range(1, 5).Select(i => Text("Shop" + i + "Name"))));
        Assert.Contains("Not enough Gold", log.ToString());
    }

    [Fact]
    public void Buying_xp_levels_up_at_the_threshold()
    {
        // From the starting 5 gold, one BuyXP gives 4 XP for 4 gold.
        Run("press Start", "press BuyXP");
        Assert.Equal("XP: 4 / 10", Text("XP"));
        Assert.Equal("1", Text("Gold"));
        Player.gold = 8;
        // Two more purchases make 12 XP. This crosses the threshold of 10, level 2 keeps the 2
        // left over, the next threshold is 25 and the tower limit becomes 5.
        Run("press BuyXP", "press BuyXP");
        Assert.Equal("Level: 2", Text("Level"));
        Assert.Equal("XP: 2 / 25", Text("XP"));
        Assert.Equal("Tower: 0 / 5", Text("Towers"));
    }

    [Fact]
    public void A_bench_tower_goes_onto_a_free_tower_tile_only()
    {
        Run("press Start");
        // ArcherTower lands in Bench1 and HunterTower in Bench2.
        Buy("ArcherTower");
        Buy("HunterTower");
        GameObject archer = Bench(1);
        GameObject hunter = Bench(2);
        (int x, int y) tile = TilesBesidePath()[0];

        // A path cell takes no tower, so the hunter stays on the bench.
        Place(2, Path()[0]);
        Assert.Equal("HunterTower (1)", Text("Bench2"));
        Place(2, tile);
        // The placed tower sits at z -1, in front of its tile at z 0.
        // Physics2D.GetRayIntersectionAll orders hits by lowest z, so a click on that cell finds
        // the tower first.
        Assert.Equal(new Vector3(10 * tile.x, 190 - 10 * tile.y, -1), hunter.transform.position);
        Assert.Equal(hunter, Tile(tile).tower);
        Assert.Equal("", Text("Bench2"));
        Assert.Equal("Tower: 1 / 4", Text("Towers"));
        Assert.Equal(new List<GameObject> { archer }, Player.inv.towers);
        // A tile that already holds a tower refuses a second one, so the archer stays on the
        // bench.
        Place(1, tile);
        Assert.Equal("ArcherTower (1)", Text("Bench1"));
    }

    [Fact]
    public void E_over_a_bench_tower_sells_it()
    {
        Run("press Start");
        Buy("ArcherTower");
        // The archer cost 1 gold, and selling it from the bench returns that 1.
        Assert.Equal("4", Text("Gold"));
        // The hover puts the pointer over Bench1 so that the E key applies to that bench tower.
        Run("hover Bench1", "key E");
        Assert.Equal("5", Text("Gold"));
        Assert.Equal("", Text("Bench1"));
        Assert.Empty(Player.inv.towers);
    }

    [Fact]
    public void E_over_a_placed_tower_sells_it()
    {
        Run("press Start");
        Buy("ArcherTower");
        (int x, int y) tile = TilesBesidePath()[0];
        Place(1, tile);
        GameObject archer = Tile(tile).tower;
        // The click selects the placed tower, and E then sells it. This refunds the same 1 gold
        // and frees both the tile and a tower slot.
        Click(tile);
        Run("key E");
        Assert.Equal("5", Text("Gold"));
        Assert.Null(Tile(tile).tower);
        // This checks with == rather than Assert.Null: the local reference stays set, and a
        // destroyed UnityEngine.Object is reported as null only through its == operator.
        Assert.True(archer == null);
        Assert.Equal("Tower: 0 / 4", Text("Towers"));
    }

    [Fact]
    public void Clicking_a_placed_tower_opens_its_panel_and_empty_ground_closes_it()
    {
        Run("press Start");
        Buy("ArcherTower");
        List<(int x, int y)> tiles = TilesBesidePath();
        Place(1, tiles[0]);
        Click(tiles[0]);
        // The panel shows the archer's traits, damage type, 20 damage and 50 range.
        Assert.Equal("Archer Tower", Text("TowerName"));
        Assert.Equal("Elf Ranger", Text("TowerTraits"));
        Assert.Equal("Damage: 20", Text("TowerDamage"));
        Assert.Equal("Range: 50", Text("TowerRange"));
        Assert.Equal("Physical", Text("TowerDamageType"));
        // The selected tower's LineRenderer is on. Clicking a free tower tile then removes the
        // panel and turns the line off.
        Assert.True(Tile(tiles[0]).tower.GetComponent<LineRenderer>().enabled);
        Click(tiles[1]);
        Assert.Null(GameObject.Find("TowerInfo(Clone)"));
        Assert.False(Tile(tiles[0]).tower.GetComponent<LineRenderer>().enabled);
    }

    [Fact]
    public void A_third_copy_merges_into_one_level_two_tower()
    {
        Run("press Start");
        // 20 gold covers six of these towers, each costing 1 gold.
        Player.gold = 20;
        Buy("HunterTower");
        Buy("MeleeTower");
        // Three other towers fill Bench1 to Bench3, so the first archer lands in Bench4.
        Buy("SlowTower");
        Buy("ArcherTower");
        GameObject first = Bench(4);
        Buy("ArcherTower");
        // The third archer triggers a merge. The first copy stays in Bench4 at level 2 with base
        // damage 40, twice the archer's 20, and Bench5 and Bench6 are left empty.
        Buy("ArcherTower");
        Assert.Equal("ArcherTower (2)", Text("Bench4"));
        Assert.Equal(first, Bench(4));
        Assert.Equal(40, first.GetComponent<BasicTower>().basedamage);
        Assert.Equal("", Text("Bench5"));
        Assert.Equal("", Text("Bench6"));
        Assert.Single(Engine.Objects(), go => go.name == "ArcherTower(Clone)");
    }

    [Fact]
    public void Two_warrior_kinds_add_damage_and_two_goblin_kinds_add_gold()
    {
        Run("press Start");
        Player.gold = 20;
        // These are the two warrior kinds and the two goblin kinds of the test's name, and 20 gold
        // pays for all four.
        List<(int x, int y)> tiles = PlaceBesidePath("MeleeTower", "DarkKnight", "HunterTower", "LongbowTower");
        Click(tiles[0]);
        // The melee tower's 40 damage shows as 50 with both warrior kinds placed, as in
        // Traits_count_each_kind_once_and_buff_from_two_kinds.
        Assert.Equal("Damage: 50", Text("TowerDamage"));

        Run("press WaveStart", "wait 0.1");
        int gold = Player.gold;
        // 1000 true damage is far past a base enemy's 100 health. With both goblin kinds placed,
        // the kill pays 2 gold.
        Enemies<BaseEnemy>()[0].TakeDamage(1000, DamageType.True);
        Assert.Equal(gold + 2, Player.gold);
    }

    [Fact]
    public void Start_wave_spawns_the_next_wave_at_the_paths_start()
    {
        Run("press Start", "press WaveStart");
        Assert.Equal("Wave: 1", Text("WaveCount"));
        // Wave 1 has five enemies to spawn.
        Assert.Equal("Enemies left: 5", Text("WaveStart"));
        Vector3 spawn = Waves.spawnPoint.transform.position;
        // y 190 is row 0, and the spawn's column holds a path cell of that row.
        Assert.Equal(190, spawn.y);
        Assert.Equal(1, MapGenerator.intMap[(int)spawn.x / 10, 0]);
        // Pressing again while wave 1 is still spawning starts nothing.
        Run("press WaveStart");
        Assert.Equal("Wave: 1", Text("WaveCount"));
        // The button reads Start Wave again once spawning ends, while all five enemies are still
        // walking the path.
        Assert.True(WaitUntil(() => Text("WaveStart") == "Start Wave", 10));
        Assert.Equal(5, Enemies<BaseEnemy>().Count);

        // currentWaveIndex counts from 0, so index 2 starts wave 3, which holds one splitting
        // boss.
        Waves.currentWaveIndex = 2;
        Run("press WaveStart");
        Assert.Equal("Wave: 3", Text("WaveCount"));
        Assert.Single(Enemies<SplittingBossEnemy>());
        // Wave 3's spawning ends at once, so wave 4 starts even though the boss is alive.
        Run("press WaveStart");
        Assert.Equal("Wave: 4", Text("WaveCount"));
        Assert.True(WaitUntil(() => Text("WaveStart") == "Start Wave", 10));

        Waves.currentWaveIndex = 8;
        Run("press WaveStart", "wait 0.1");
        // A base enemy of wave 9 has 200 max health, against the 100 in
        // Each_enemy_kind_has_its_own_stats.
        Assert.Contains(200, Enemies<BaseEnemy>().Select(e => e.maxHealth));
    }

    [Fact]
    public void An_enemy_that_gets_through_costs_ten_life()
    {
        Run("press Start", "wait 2");
        // Index 3 starts wave 4, whose armoured enemies walk at 6 units a second.
        Waves.currentWaveIndex = 3;
        Run("press WaveStart");
        float start = Time.time;
        Assert.True(WaitUntil(() => Text("Life") != "100", 300));
        Assert.Equal("90", Text("Life"));
        // an armoured enemy walks at 6 a second
        float length = Vector3.Distance(Waves.spawnPoint.transform.position, MapGenerator.pathTiles[0].transform.position) + 10 * (MapGenerator.pathTiles.Count - 1);
        // The elapsed time must match the walk from the spawn point to the path's end. For
        // example, a 30-tile path with the spawn on its first tile gives 290 units, about 48
        // seconds, allowing half a second early and two seconds late.
        Assert.InRange(Time.time - start, length / 6 - 0.5f, length / 6 + 2);
    }

    [Fact]
    public void Towers_hit_and_kill_enemies_for_xp_and_gold()
    {
        Run("press Start");
        Player.gold = 20;
        // The four towers stand beside the path's start, the first cells the wave reaches.
        List<(int x, int y)> tiles = PlaceBesidePath("ArcherTower", "DarkKnight", "MeleeTower", "HunterTower");
        int gold = Player.gold;
        Run("press WaveStart");
        Assert.True(WaitUntil(() => GameObject.Find("Projectile(Clone)") != null, 20));
        Assert.True(WaitUntil(() => Engine.Objects().Any(go => go.name == "Green" && go.GetComponent<Image>().fillAmount < 1), 20));
        Assert.True(WaitUntil(() => Player.experience > 0, 60));
        // Every kill so far has paid as much gold as XP.
        Assert.Equal(gold + Player.experience, Player.gold);
    }

    [Fact]
    public void Abilities_fire_when_the_mana_bar_is_full()
    {
        Run("press Start");
        Player.gold = 20;
        List<(int x, int y)> tiles = PlaceBesidePath("LongbowTower", "MageTower", "HunterTower");
        // This is the longbow tower's mana bar, which the loop watches fill and then fall back to
        // 0.
        Image bar = Tile(tiles[0]).tower.transform.Find("ManaBar(Clone)").Find("Blue").GetComponent<Image>();
        Waves.currentWaveIndex = 3;
        Run("press WaveStart");

        bool filled = false;
        bool emptied = false;
        HashSet<string> seen = new HashSet<string>();
        string[] abilities = { "AoeArrow(Clone)", "FireAOE(Clone)", "Crowfeet(Clone)" };
        // The loop runs up to 600 steps of 0.1 seconds. It stops once the bar has emptied after
        // filling and all three ability objects have been seen; names are gathered each step
        // because those objects may not last.
        for (int i = 0; i < 600 && !(emptied && seen.Count == 3); i++)
        {
            Run("wait 0.1");
            filled |= bar.fillAmount > 0;
            emptied |= filled && bar.fillAmount == 0;
            seen.UnionWith(Engine.Objects().Select(go => go.name).Where(abilities.Contains));
        }
        Assert.True(emptied);
        Assert.Equal(3, seen.Count);
        // At least one armoured enemy of wave 4 has lost health.
        Assert.Contains(Enemies<ArmoredEnemy>(), e => e.health < e.maxHealth);
    }

    [Fact]
    public void Each_enemy_kind_has_its_own_stats()
    {
        Run("press Start", "wait 2");
        // This spawns one of each distinct enemy kind the waves use, all at the spawn point.
        foreach (GameObject prefab in Waves.waves.SelectMany(w => w.enemies).Select(e => e.enemyPrefab).Distinct())
        {
            UnityEngine.Object.Instantiate(prefab, Waves.spawnPoint.transform.position, Quaternion.identity);
        }
        Run("wait 0.5");
        var stats = new Dictionary<string, (float speed, float armor, float resist, int regen, float health, bool flying)>
        {
            ["BaseEnemy(Clone)"] = (10, 50, 50, 0, 100, false),
            ["FlyingEnemy(Clone)"] = (60, 10, 10, 0, 100, true),
            ["ArmoredEnemy(Clone)"] = (6, 200, 20, 20, 400, false),
            ["HealingEnemy(Clone)"] = (6, 10, 50, 0, 120, false),
            ["RegenMrEnemy(Clone)"] = (11, 50, 130, 13, 120, false),
            ["SplittingBossEnemy(Clone)"] = (4, 150, 50, 30, 1000, false),
            ["SpawnedBois(Clone)"] = (15, 75, 50, 13, 120, false)
        };
        // Six kinds come from the waves, since SpawnedBois appears only when a boss dies.
        Assert.Equal(6, Enemies<NormalEnemy>().Count);
        foreach (NormalEnemy enemy in Enemies<NormalEnemy>())
        {
            Assert.Equal(stats[enemy.name], (enemy.moveSpeed, enemy.armor, enemy.magicResist, enemy.regen, enemy.maxHealth, enemy.isFlying));
        }

        BaseEnemy hurt = Enemies<BaseEnemy>()[0];
        // True damage takes the base enemy from 100 to 50. Its regen is 0, yet after 1.05 seconds
        // among the others at the spawn point it must be back to at least 80.
        hurt.TakeDamage(50, DamageType.True);
        Run("wait 1.05");
        Assert.True(hurt.health >= 80);

        SplittingBossEnemy boss = Enemies<SplittingBossEnemy>()[0];
        Vector3 where = boss.transform.position;
        // Killing the boss must leave four SpawnedBois, each moving at 15 and within 6 units of
        // where the boss stood.
        boss.TakeDamage(5000, DamageType.True);
        Run("wait 0.1");
        List<SpawnedBois> spawns = Enemies<SpawnedBois>();
        Assert.Equal(4, spawns.Count);
        Assert.All(spawns, s => Assert.Equal(stats["SpawnedBois(Clone)"].speed, s.moveSpeed));
        Assert.All(spawns, s => Assert.True(Vector3.Distance(where, s.transform.position) < 6));
    }

    [Fact]
    public void The_boss_drops_an_item_that_a_tower_equips()
    {
        Run("press Start");
        Buy("HunterTower");
        (int x, int y) tile = TilesBesidePath()[0];
        // The hunter, placed beside the path's start, is the tower that receives the item.
        Place(1, tile);
        Waves.currentWaveIndex = 2;
        Run("press WaveStart", "wait 0.1");
        // Index 2 started wave 3, and its boss is killed at once. The drop fills Item1 with either
        // a Dagger or a Longsword.
        Enemies<SplittingBossEnemy>()[0].TakeDamage(5000, DamageType.True);
        Run("wait 0.1");
        string item = Text("Item1");
        Assert.Contains(item, new[] { "Dagger", "Longsword" });

        // Pressing the item and then clicking the tower's tile equips it, which empties Item1.
        Run("press Item1");
        Click(tile);
        Assert.Equal("", Text("Item1"));
        Run("wait 1");
        BasicTower hunter = Tile(tile).tower.GetComponent<BasicTower>();
        // After a second, a Longsword lifts the hunter's 20 damage to 25, and a Dagger cuts its
        // 1-second cooldown to 0.9.
        Assert.Equal(item == "Longsword" ? 25 : 20, hunter.damage);
        Assert.Equal(item == "Dagger" ? 0.9f : 1f, hunter.attackCooldown, 4);
    }

    [Fact]
    public void Escape_opens_the_exit_menu_whose_buttons_answer_only_while_open()
    {
        // Yes pressed while the menu is closed does nothing, and Escape then shows the menu with
        // alpha 1.
        Run("press Start", "press Yes", "key Escape");
        Assert.False(Engine.quit);
        Assert.Equal(1, Find<CanvasGroup>("ExitMenu").alpha);
        Run("press No");
        Assert.Equal(0, Find<CanvasGroup>("ExitMenu").alpha);
        // The second Escape closes the menu again, so this Yes is ignored. The next Escape and Yes
        // then quit.
        Run("key Escape", "key Escape", "press Yes");
        Assert.False(Engine.quit);
        Run("key Escape", "press Yes");
        Assert.True(Engine.quit);
    }
}
