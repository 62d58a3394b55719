/*
 * Checks the rules the jobs rest on, using the same commands and set-ups as JobTests. The rules
 * covered are damage reduction, level thresholds and tower limits, shop tier odds, refused
 * purchases, which copy a merge keeps, how traits are counted, targeting, and the stat changes
 * from abilities and hits. Each test reaches its case by setting Player, Waves or LevelManager
 * state directly, then asserts exact numbers, traced in the comments.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules that the jobs rest on, related cases together.
public class RuleTests : GameTest
{
    [Fact]
    public void Damage_is_cut_by_armour_or_magic_resist_and_true_damage_is_not()
    {
        Run("press Start");
        // Index 3 starts wave 4, whose armoured enemy has 400 health, armour 200 and magic resist
        // 20.
        Waves.currentWaveIndex = 3;
        Run("press WaveStart", "wait 0.1");
        ArmoredEnemy enemy = Enemies<ArmoredEnemy>()[0];
        // 60 physical damage against armour 200 takes only 20, a third, so 400 becomes 380.
        enemy.TakeDamage(60, DamageType.Physical);
        Assert.Equal(380, enemy.health);
        // 60 magical damage against resist 20 takes 50, so 380 becomes 330.
        enemy.TakeDamage(60, DamageType.Magical);
        Assert.Equal(330, enemy.health);
        // True damage is taken in full, so 330 becomes 270.
        enemy.TakeDamage(60, DamageType.True);
        Assert.Equal(270, enemy.health);
        // 270 true damage brings health to 0, and a further hit follows. After the wait the enemy
        // is gone and XP is 1, so the extra hit gives no second reward.
        enemy.TakeDamage(270, DamageType.True);
        enemy.TakeDamage(60, DamageType.True);
        Run("wait 0.1");
        Assert.Empty(Enemies<ArmoredEnemy>());
        Assert.Equal("XP: 1 / 10", Text("XP"));
    }

    [Fact]
    public void Each_level_has_its_threshold_and_tower_limit()
    {
        Run("press Start");
        Player.gold = 20;
        // The fifth tower, DarkKnight, is refused a tile at the level-1 limit of 4 and stays in
        // Bench1.
        List<(int x, int y)> tiles = PlaceBesidePath("ArcherTower", "HunterTower", "MeleeTower", "SlowTower", "DarkKnight");
        Assert.Equal("Tower: 4 / 4", Text("Towers"));
        Assert.Equal("DarkKnight (1)", Text("Bench1"));

        LevelManager levelManager = Find<LevelManager>("LevelManager");
        // 9 XP stays below the threshold of 10. One more reaches it exactly, giving level 2 with 0
        // left over and a limit of 5, so the DarkKnight can now be placed.
        levelManager.GivePlayerExperience(9);
        Run("wait 0.1");
        Assert.Equal("Level: 1", Text("Level"));
        levelManager.GivePlayerExperience(1);
        Place(1, tiles[4]);
        Assert.Equal("Level: 2", Text("Level"));
        Assert.Equal("XP: 0 / 25", Text("XP"));
        Assert.Equal("Tower: 5 / 5", Text("Towers"));

        // Giving exactly each level's threshold raises one level per step with nothing left over:
        // 25 at level 2 gives level 3 and a limit of 6. The level stops at 10, so the final 1000
        // leaves level 10 with a limit of 10.
        int[] thresholds = { 25, 45, 75, 110, 150, 190, 250, 300, 1000 };
        int[] limits = { 6, 7, 8, 8, 8, 9, 10, 10, 10 };
        for (int i = 0; i < thresholds.Length; i++)
        {
            levelManager.GivePlayerExperience(thresholds[i]);
            Run("wait 0.1");
            Assert.Equal("Level: " + System.Math.Min(i + 3, 10), Text("Level"));
            Assert.Equal("Tower: 5 / " + limits[i], Text("Towers"));
        }
    }

    [Fact]
    public void Offers_follow_the_tier_odds_of_the_players_level()
    {
        Run("press Start");
        Player.gold = 1000;
        // Costs rerolls 40 times and collects every cost offered. 1000 gold pays for both rounds
        // of 40 rerolls at 2 gold each.
        HashSet<string> Costs()
        {
            HashSet<string> costs = new HashSet<string>();
            for (int i = 0; i < 40; i++)
            {
                Run("press Reroll");
                costs.UnionWith(Enumerable.Range(1, 5).Select(s => Text("Shop" + s + "Cost")));
            }
            return costs;
        }
        // At level 1 only the tiers costing 1 and 2 appear.
        Assert.Equal(new HashSet<string> { "1", "2" }, Costs());
        // Level 9 is set directly, and its 200 offers must include costs 4 and 5 and nothing
        // outside 1 to 5.
        Player.level = 9;
        HashSet<string> high = Costs();
        Assert.Subset(new HashSet<string> { "1", "2", "3", "4", "5" }, high);
        Assert.Contains("4", high);
        Assert.Contains("5", high);
    }

    [Fact]
    public void A_full_bench_or_too_little_gold_refuses_a_purchase()
    {
        Run("press Start");
        Player.gold = 100;
        string[] towers = { "ArcherTower", "HunterTower", "MeleeTower", "SlowTower" };
        // The seven buys give two copies each of three towers and one SlowTower. No tower reaches
        // a third copy, so no merge frees a slot and all seven bench slots fill.
        for (int i = 0; i < 7; i++)
        {
            Buy(towers[i % 4]);
        }
        Assert.All(Enumerable.Range(1, 7), slot => Assert.NotNull(Bench(slot)));
        Buy("DarkKnight");
        // The eighth purchase is refused: 100 gold less seven 1-gold towers leaves 93, and the
        // offer stays in Shop1.
        Assert.Equal(93, Player.gold);
        Assert.Equal("DarkKnight", Text("Shop1Name"));
        Assert.Contains("too much towers in inv", log.ToString());

        // Selling Bench7 frees a slot. With 0 gold the purchase is then refused for lack of gold,
        // and no DarkKnight object is created.
        Run("hover Bench7", "key E");
        Player.gold = 0;
        Buy("DarkKnight");
        Assert.Null(Bench(7));
        Assert.Equal("DarkKnight", Text("Shop1Name"));
        Assert.Contains("Not enough Gold", log.ToString());
        Assert.Null(GameObject.Find("DarkKnight(Clone)"));
    }

    [Fact]
    public void A_merge_keeps_the_strongest_copy_on_the_bench_or_on_its_tile()
    {
        Run("press Start");
        Player.gold = 10;
        (int x, int y) tile = TilesBesidePath()[0];
        Buy("DarkKnight");
        Buy("DarkKnight");
        Place(1, tile);
        // After the first knight is placed, the second stays in Bench2. Its ability raises its
        // damage, which makes it the strongest copy.
        GameObject strongest = Bench(2);
        strongest.GetComponent<DarkKnight>().UseAbility();
        // The third copy merges all three into the strongest. That copy moves to Bench1 at level 2
        // with base damage 172, twice a knight's 86 after its ability, and the placed copy leaves
        // its tile.
        Buy("DarkKnight");
        Assert.Equal(strongest, Bench(1));
        Assert.Equal("DarkKnight (2)", Text("Bench1"));
        Assert.Equal(172, strongest.GetComponent<BasicTower>().basedamage);
        Assert.Null(Tile(tile).tower);
        Assert.Equal("Tower: 0 / 4", Text("Towers"));

        Buy("ArcherTower");
        // Bench1 holds the knight, so the new archer goes from Bench2 onto the freed tile.
        Place(2, tile);
        GameObject placed = Tile(tile).tower;
        Buy("ArcherTower");
        // When the placed copy is one of the three, the merge keeps it on its tile at level 2 and
        // empties the bench copies, so the tower count stays 1.
        Buy("ArcherTower");
        Assert.Equal(placed, Tile(tile).tower);
        Assert.Equal(2, placed.GetComponent<BasicTower>().level);
        Assert.Null(Bench(2));
        Assert.Null(Bench(3));
        Assert.Equal("Tower: 1 / 4", Text("Towers"));
    }

    [Fact]
    public void Traits_count_each_kind_once_and_buff_from_two_kinds()
    {
        Run("press Start");
        List<(int x, int y)> tiles = TilesBesidePath();
        Buy("MeleeTower");
        Place(1, tiles[0]);
        Buy("MeleeTower");
        Place(1, tiles[1]);
        // Two MeleeTowers count as a single warrior kind, so no bonus applies: damage 40 and crit
        // 5.
        Run("wait 0.1");
        BasicTower melee = Tile(tiles[0]).tower.GetComponent<BasicTower>();
        Assert.Equal(40, melee.damage);
        Assert.Equal(5, melee.crit);
        Buy("DarkKnight");
        Place(1, tiles[2]);
        Run("wait 0.1");
        // DarkKnight makes two warrior kinds, adding 10 damage and 20 crit to the melee tower.
        Assert.Equal(50, melee.damage);
        Assert.Equal(25, melee.crit);
    }

    [Fact]
    public void A_melee_tower_never_hits_a_flying_enemy()
    {
        Run("press Start");
        Buy("MeleeTower");
        (int x, int y) tile = TilesBesidePath()[0];
        Place(1, tile);
        BasicTower melee = Tile(tile).tower.GetComponent<BasicTower>();
        Waves.currentWaveIndex = 6;
        Run("press WaveStart");
        // Index 6 starts wave 7. Life falls from 100 to 20, meaning eight enemies got through at
        // 10 each.
        Assert.True(WaitUntil(() => Text("Life") == "20", 60));
        // The melee tower's mana stays 0 through the whole flying wave. With wave 1's ground
        // enemies, below, it rises.
        Assert.Equal(0, melee.mana);

        Waves.currentWaveIndex = 0;
        Run("press WaveStart");
        Assert.True(WaitUntil(() => melee.mana > 0, 30));
    }

    [Fact]
    public void Towers_strike_the_nearest_enemies_they_can_hit()
    {
        Run("press Start");
        Player.gold = 6;
        List<(int x, int y)> tiles = TilesBesidePath();
        Buy("MeleeTower");
        Place(1, tiles[0]);
        Buy("MultiHitTower");
        Place(1, tiles.Last());
        // Adding 1 to the tower's z of -1 places the test enemies at z 0, the z of the tiles.
        Vector3 melee = Tile(tiles[0]).tower.transform.position + new Vector3(0, 0, 1);
        Vector3 multi = Tile(tiles.Last()).tower.transform.position + new Vector3(0, 0, 1);
        GameObject baseEnemy = Waves.waves[0].enemies[0].enemyPrefab;
        Run("wait 2");

        // the nearest is found first: the multi-hit tower still shoots all three
        List<BaseEnemy> near = Enumerable.Range(1, 3).Select(i => Object.Instantiate(baseEnemy, multi + new Vector3(5 * i, 0, 0), Quaternion.identity).GetComponent<BaseEnemy>()).ToList();
        Run("wait 0.5");
        // All three enemies, at 5, 10 and 15 units to the right, are hurt within half a second.
        Assert.All(near, e => Assert.True(e.health < e.maxHealth));

        // a flying enemy nearer than a ground one: the melee tower strikes the ground one
        BaseEnemy ground = Object.Instantiate(baseEnemy, melee + new Vector3(15, 0, 0), Quaternion.identity).GetComponent<BaseEnemy>();
        // The flying enemy stands on the melee tower itself and the ground enemy 15 units away,
        // yet the ground enemy is the one struck.
        Object.Instantiate(Waves.waves[6].enemies[0].enemyPrefab, melee, Quaternion.identity);
        Run("wait 0.1");
        Assert.True(ground.health < ground.maxHealth);
    }

    [Fact]
    public void Abilities_and_hits_change_their_own_towers_stats()
    {
        Run("press Start");
        Player.gold = 30;
        List<(int x, int y)> tiles = TilesBesidePath();
        // Reversed, the list starts with the cells beside the path's last tiles.
        tiles.Reverse();
        string[] towers = { "ArcherTower", "MultiHitTower", "DarkKnight" };
        for (int i = 0; i < 3; i++)
        {
            Buy(towers[i]);
            Place(1, tiles[i]);
        }
        ArcherTower archer = Tile(tiles[0]).tower.GetComponent<ArcherTower>();
        DarkKnight knight = Tile(tiles[2]).tower.GetComponent<DarkKnight>();
        Run("wait 0.1");
        Assert.Equal(1.3f, Tile(tiles[1]).tower.GetComponent<BasicTower>().attackCooldown, 4);
        // The archer's ability lifts its damage from 20 to 25 and cuts its cooldown from 1 to 0.9
        // for less than 5 seconds. The knight's ability raises its damage to 86.
        archer.UseAbility();
        knight.UseAbility();
        Run("wait 0.1");
        Assert.Equal(25, archer.damage);
        Assert.Equal(0.9f, archer.attackCooldown, 4);
        Assert.Equal(86, knight.damage);
        Run("wait 5");
        Assert.Equal(20, archer.damage);
        Assert.Equal(1f, archer.attackCooldown, 4);

        Buy("CrossbowTower");
        Buy("DotTower");
        Buy("SlowTower");
        CrossbowTower crossbow = Bench(1).GetComponent<CrossbowTower>();
        Run("press WaveStart", "wait 0.1");
        BaseEnemy enemy = Enemies<BaseEnemy>()[0];
        // Crit is set to 0 so that the amount dealt is exact.
        crossbow.crit = 0;
        crossbow.UseAbility();
        crossbow.DealDamage(enemy);
        // After its ability, the crossbow's hit takes 26 from a base enemy's 100 health.
        Assert.Equal(100 - 26, enemy.health);
        Bench(2).GetComponent<BasicTower>().DealDamage(enemy);
        // The DotTower's hit adds one dotStacks. The SlowTower's hit cuts speed from 10 to 7.5 for
        // under 2 seconds.
        Assert.Equal(1, enemy.dotStacks);
        Bench(3).GetComponent<BasicTower>().DealDamage(enemy);
        Run("wait 0.1");
        Assert.Equal(7.5f, enemy.moveSpeed);
        Run("wait 2");
        Assert.Equal(10f, enemy.moveSpeed);
    }
}
