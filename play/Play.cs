// The start: does the host's part of Unity's player. It registers the game's two scenes, builds in code the objects
// that they hold, runs the frames and reads a player's typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Play
{
    /// <summary>
    /// Runs until a script calls Application.Quit, which sets Engine.quit, or until standard input
    /// ends and ReadLine returns null; each input line is one command.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    /// <summary>
    /// Must run before any command: Reset puts game time at 0, both builders are registered by
    /// name, MainMenu is built and its scripts get Awake, then one frame gives them Start and a
    /// first Update.
    /// </summary>
    public static void Start()
    {
        Engine.Reset();
        SceneManager.AddScene("MainMenu", BuildMainMenu);
        SceneManager.AddScene("SampleScene", BuildSampleScene);
        SceneManager.LoadScene("MainMenu");
        Engine.Frame();
    }

    // One typed command, then every text that it changed.
    public static void Command(string line)
    {
        // Snapshot of every live text before the command, so that only texts whose value differs
        // afterwards are printed.
        Dictionary<TMP_Text, string> before = Texts();
        // RemoveEmptyEntries makes repeated spaces harmless: "press   Start" still gives verb
        // press and argument Start.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string verb = words.Length > 0 ? words[0] : "";
        string argument = words.Length > 1 ? words[1] : "";
        // Looked up for every verb; for click the argument is the x coordinate, and the result is
        // simply not used.
        GameObject target = GameObject.Find(argument);
        // A press of an object without a Button, or of a name that is not found, falls through to
        // the unknown-command message.
        if (verb == "press" && target != null && target.GetComponent<Button>() != null)
        {
            Engine.Press(target.GetComponent<Button>());
        }
        else if (verb == "hover" && target != null)
        {
            Engine.Hover(target);
        }
        else if (verb == "click" && words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
            && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
        {
            // Needs exactly three words, both numbers parsed with the invariant culture, so "click
            // 95.5 40" means x 95.5 and y 40 whatever the machine's locale.
            Engine.Click(new Vector3(x, y));
        }
        else if (verb == "key" && Enum.TryParse(argument, out KeyCode key))
        {
            // Enum.TryParse is case-sensitive here, and a numeric string also parses, even one
            // that names no key.
            Engine.Key(key);
        }
        else if (verb == "wait" && float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            // Runs frames until the summed Time.deltaTime reaches the given seconds, about seconds
            // divided by deltaTime rounded up; zero or a negative number runs none, and the frame
            // after this chain still runs.
            for (float waited = 0; waited < seconds; waited += Time.deltaTime)
            {
                Engine.Frame();
            }
        }
        else
        {
            // Show and blank lines return here without running a frame, so they change nothing in
            // the game; every other failed match prints the whole line back.
            if (verb == "show")
            {
                Show(argument);
            }
            else if (verb != "")
            {
                Console.WriteLine("unknown command or name: " + line);
            }
            return;
        }
        // The action methods above already ran one frame; this second frame gives objects the
        // action created their Start and first Update before texts are compared.
        Engine.Frame();
        foreach (KeyValuePair<TMP_Text, string> text in Texts())
        {
            // A text that did not exist before counts as having been empty, so a new text is
            // printed only when it is not empty; texts that disappeared are not reported.
            if ((before.TryGetValue(text.Key, out string old) ? old : "") != text.Value)
            {
                // Printed by object name, which need not be unique: copies made by Instantiate all
                // end in "(Clone)".
                Console.WriteLine(text.Key.name + ": " + text.Value);
            }
        }
    }

    static Dictionary<TMP_Text, string> Texts()
    {
        // GetComponent gives at most one text per live object, and each component belongs to one
        // object, so ToDictionary never meets a duplicate key.
        return Engine.Objects().Select(go => go.GetComponent<TMP_Text>()).Where(t => t != null).ToDictionary(t => t, t => t.text);
    }

    static void Show(string text)
    {
        // A case-sensitive substring match; "show" with no name matches every live object, and
        // prefabs never appear because Objects lists only live ones.
        foreach (GameObject go in Engine.Objects().Where(go => go.name.Contains(text)))
        {
            Vector3 p = go.transform.position;
            // "0.##" keeps up to two decimals and drops trailing zeros: 95.0 prints as 95, 0.4 as
            // 0.4.
            string line = string.Format(CultureInfo.InvariantCulture, "{0} ({1:0.##}, {2:0.##}, {3:0.##})", go.name, p.x, p.y, p.z);
            // A text wins over an image when an object has both; an image adds its fillAmount, as
            // the bar children made by Bar carry.
            if (go.GetComponent<TMP_Text>() != null)
            {
                line += " " + go.GetComponent<TMP_Text>().text;
            }
            else if (go.GetComponent<Image>() != null)
            {
                line += string.Format(CultureInfo.InvariantCulture, " fill {0:0.##}", go.GetComponent<Image>().fillAmount);
            }
            Console.WriteLine(line);
        }
    }

    static void BuildMainMenu()
    {
        // Start and Exit sit at (100, 100) and (100, 80); Set fills each script's private button
        // field with the Button on the same object, as a scene file would.
        GameObject start = Make("Start", 100, 100);
        Set(start.AddComponent<StartButton>(), "button", start.AddComponent<Button>());
        GameObject exit = Make("Exit", 100, 80);
        Set(exit.AddComponent<ExitButton>(), "button", exit.AddComponent<Button>());
    }

    // The map is 20 x 20 tiles, tile (x, y) at (10x, 190 - 10y); everything a player presses lies off it.
    static void BuildSampleScene()
    {
        // Tiles span 0 to 190 on both axes, so (95, 95) is the map's centre.
        Make("Main Camera", 95, 95).AddComponent<Camera>();
        // Radius 5 is half the 10-unit tile spacing; this prefab is only copied, by MapGenerator,
        // once for each cell off the path.
        GameObject towerTile = Prefab("TowerTile", 5);
        towerTile.AddComponent<TowerTile>();
        // MapGenerator builds the map in Awake, which the loader sends to every script only after
        // this whole method has returned, so both prefab fields are set by then.
        Set(Make("MapGenerator", 0, 0).AddComponent<MapGenerator>(), "pathTile", Prefab("PathTile", 5), "towerTile", towerTile);

        LevelManager levelManager = Make("LevelManager", 0, 0).AddComponent<LevelManager>();
        BasePlayer player = Make("Player", 0, 0).AddComponent<BasePlayer>();
        EntityManager entityManager = Make("EntityManager", 0, 0).AddComponent<EntityManager>();
        UpgradeManager upgradeManager = Make("UpgradeManager", 0, 0).AddComponent<UpgradeManager>();
        TowerShop shop = Make("TowerShop", 0, 0).AddComponent<TowerShop>();
        InventoryUI inventoryUI = Make("Inventory", 0, 0).AddComponent<InventoryUI>();
        ItemUI itemUI = Make("Items", 0, 0).AddComponent<ItemUI>();
        PanelOpener panelOpener = Make("PanelOpener", 0, 0).AddComponent<PanelOpener>();
        WaveManager waveManager = Make("WaveManager", 0, 0).AddComponent<WaveManager>();

        Set(levelManager, "player", player);
        Set(player, "invUI", inventoryUI, "itemUI", itemUI, "shopUI", shop);
        player.lifeText = Text(Make("Life", 0, -20));
        player.levelText = Text(Make("Level", 40, -20));
        player.xpText = Text(Make("XP", 80, -20));
        player.goldText = Text(Make("Gold", 120, -20));
        player.towerText = Text(Make("Towers", 160, -20));
        // Public fields are assigned directly; private serialised ones go through Set.
        entityManager.levelManagerObject = levelManager.gameObject;
        Set(entityManager, "upgradeManager", upgradeManager);
        Set(upgradeManager, "player", player, "entityManager", entityManager, "levelManager", levelManager);
        Make("TraitManager", 0, 0).AddComponent<TraitManager>().entityManager = entityManager;

        // the shop: five offers drawn from five tiers of tower prefabs
        GameObject manaBar = Bar("ManaBar", "Blue");
        // Radius 0 gives the projectile no collider at all.
        GameObject projectile = Prefab("Projectile", 0);
        projectile.AddComponent<Projectile>();
        // Index tier - 1 holds that tier's presets, so tiers[0] gets the five tier 1 towers and
        // tiers[4] only MultiHitTower.
        TowerTier[] tiers = new TowerTier[5];
        for (int i = 0; i < 5; i++)
        {
            tiers[i] = new TowerTier { buttonPresets = new List<ButtonPreset>() };
        }
        // Each tower prefab gets a radius 4 collider, a LineRenderer, the shared mana bar and
        // projectile prefabs and the panel opener, and is listed with Cost equal to its tier:
        // MageTower goes into tiers[2] at cost 3.
        T Tower<T>(string name, int tier) where T : BasicTower, new()
        {
            GameObject go = Prefab(name, 4);
            T tower = go.AddComponent<T>();
            tower.line = go.AddComponent<LineRenderer>();
            tower.manaBar = manaBar;
            tower.projectile = projectile;
            Set(tower, "panelOpener", panelOpener);
            tiers[tier - 1].buttonPresets.Add(new ButtonPreset { Name = name, Cost = tier, Tower = go, SpriteImage = new Sprite() });
            return tower;
        }
        Tower<ArcherTower>("ArcherTower", 1);
        // The returned tower lets an extra prefab be set in one line; the crowfeet prefab has
        // radius 3, the AoE prefabs below radius 15.
        Set(Tower<HunterTower>("HunterTower", 1), "crowfeetPrefab", Prefab("Crowfeet", 3));
        Tower<MeleeTower>("MeleeTower", 1);
        Tower<SlowTower>("SlowTower", 1);
        Tower<DarkKnight>("DarkKnight", 1);
        Tower<CrossbowTower>("CrossbowTower", 2);
        Set(Tower<LongbowTower>("LongbowTower", 2), "aoeArrowsPrefab", Prefab("AoeArrow", 15));
        Set(Tower<MageTower>("MageTower", 3), "aoeFirePrefab", Prefab("FireAOE", 15));
        Tower<DotTower>("DotTower", 4);
        Tower<MultiHitTower>("MultiHitTower", 5);
        ShopButton[] offers = new ShopButton[5];
        for (int i = 0; i < 5; i++)
        {
            // Offers Shop1 to Shop5 sit at x 0, 40, 80, 120, 160 on row -40; each has children
            // such as Shop1Name and Shop1Cost for its two texts.
            GameObject go = Make("Shop" + (i + 1), 40 * i, -40);
            offers[i] = go.AddComponent<ShopButton>();
            Set(offers[i], "spriteImage", go.AddComponent<Image>(), "button", go.AddComponent<Button>(), "levelManager", levelManager.gameObject,
                "nameText", Text(Child(go.name + "Name", go)), "costText", Text(Child(go.name + "Cost", go)));
        }
        Set(shop, "buttons", offers, "lManagerGameObj", levelManager.gameObject);
        shop.towerTiers = tiers;
        // Reroll and BuyXP take the LevelManager script itself, unlike the shop and its offers,
        // which take its GameObject.
        GameObject reroll = Make("Reroll", 200, -40);
        Set(reroll.AddComponent<RerollButton>(), "rerollButton", reroll.AddComponent<Button>(), "levelManager", levelManager);
        GameObject buyXP = Make("BuyXP", 240, -40);
        Set(buyXP.AddComponent<XPButton>(), "button", buyXP.AddComponent<Button>(), "levelManager", levelManager);

        // the bench and the item bar
        InventoryButton[] bench = new InventoryButton[7];
        // Seven bench slots, Bench1 at (0, -60) to Bench7 at (180, -60); each slot's text sits on
        // its own object.
        for (int i = 0; i < 7; i++)
        {
            GameObject go = Make("Bench" + (i + 1), 30 * i, -60);
            bench[i] = go.AddComponent<InventoryButton>();
            Set(bench[i], "button", go.AddComponent<Button>(), "text", Text(go), "entityManager", entityManager, "levelManager", levelManager,
                "upgradeManager", upgradeManager);
        }
        Set(inventoryUI, "buttons", bench, "player", player);
        ItemButton[] items = new ItemButton[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject go = Make("Item" + (i + 1), 30 * i, -80);
            items[i] = go.AddComponent<ItemButton>();
            Set(items[i], "itemName", Text(go), "button", go.AddComponent<Button>(), "entityManager", entityManager);
        }
        Set(itemUI, "buttons", items);

        // the tower info panel and the exit menu
        GameObject towerInfo = Prefab("TowerInfo", 0);
        // The panel is a prefab, so its Background and text children are not live: Texts and Show
        // skip them until something copies the panel.
        GameObject background = Child("Background", towerInfo);
        foreach (string name in new[] { "TowerName", "TowerTraits", "TowerDamage", "TowerRange", "TowerDamageType" })
        {
            Text(Child(name, background));
        }
        panelOpener.panel = towerInfo;
        // This CanvasGroup also governs Yes and No: a press is ignored while interactable is false
        // on the pressed button's object or any ancestor.
        GameObject exitMenuObject = Make("ExitMenu", 300, 100);
        ExitMenu exitMenu = exitMenuObject.AddComponent<ExitMenu>();
        Set(exitMenu, "exitMenu", exitMenuObject.AddComponent<CanvasGroup>(), "yesButton", Child("Yes", exitMenuObject).AddComponent<Button>(),
            "noButton", Child("No", exitMenuObject).AddComponent<Button>());
        InputManager inputManager = Make("InputManager", 0, 0).AddComponent<InputManager>();
        inputManager.entityManager = entityManager;
        inputManager.panelOpener = panelOpener;
        Set(inputManager, "exitMenu", exitMenu);

        // eight waves of enemies, spawned at the path's start
        GameObject healthBar = Bar("HealthBar", "Green");
        // Every enemy prefab gets a radius 2 collider, layer 6 and the shared health bar.
        GameObject Enemy<T>(string name) where T : NormalEnemy, new()
        {
            GameObject go = Prefab(name, 2);
            go.layer = 6;
            go.AddComponent<T>().healthBar = healthBar;
            return go;
        }
        GameObject baseEnemy = Enemy<BaseEnemy>("BaseEnemy");
        GameObject flying = Enemy<FlyingEnemy>("FlyingEnemy");
        GameObject armored = Enemy<ArmoredEnemy>("ArmoredEnemy");
        GameObject healing = Enemy<HealingEnemy>("HealingEnemy");
        // 1 << 6 is 64, a layer mask holding only layer 6, the layer every enemy prefab is put on.
        healing.GetComponent<HealingEnemy>().enemyLayer = 1 << 6;
        GameObject regen = Enemy<RegenMrEnemy>("RegenMrEnemy");
        GameObject boss = Enemy<SplittingBossEnemy>("SplittingBossEnemy");
        // SpawnedBois is built like the other enemies but is referenced only by the boss, not by
        // any wave.
        boss.GetComponent<SplittingBossEnemy>().normalEnemyPrefab = Enemy<SpawnedBois>("SpawnedBois");
        // Each tuple is (prefab, count, interval) for one EnemySpawnData; the last wave, for
        // example, lists three armored, two healing and three regen enemies, each at interval 1.
        waveManager.waves = new List<Wave>
        {
            Wave((baseEnemy, 5, 1f)),
            Wave((baseEnemy, 4, 1f), (flying, 3, 1f)),
            Wave((boss, 1, 1f)),
            Wave((armored, 4, 1.5f)),
            Wave((healing, 2, 1f), (baseEnemy, 6, 0.5f)),
            Wave((regen, 5, 1f)),
            Wave((flying, 8, 0.5f)),
            Wave((armored, 3, 1f), (healing, 2, 1f), (regen, 3, 1f))
        };
        waveManager.spawnPoint = Make("SpawnPoint", 0, 0);
        waveManager.entityManagerGameObject = entityManager.gameObject;
        waveManager.WaveCount = Text(Make("WaveCount", 200, -20));
        GameObject waveStart = Make("WaveStart", 240, -20);
        waveStart.AddComponent<Button>();
        waveStart.AddComponent<WaveStartButton>().waveManager = waveManager;
        waveManager.waveButtonText = Text(waveStart, "Start Wave");
    }

    /// <summary>
    /// Turns each group into one EnemySpawnData, keeping the given order.
    /// </summary>
    static Wave Wave(params (GameObject prefab, int count, float interval)[] groups)
    {
        Wave wave = new Wave { enemies = new List<EnemySpawnData>() };
        foreach ((GameObject prefab, int count, float interval) in groups)
        {
            wave.enemies.Add(new EnemySpawnData { enemyPrefab = prefab, enemyCount = count, spawnInterval = interval });
        }
        return wave;
    }

    static GameObject Make(string name, float x, float y)
    {
        GameObject go = new GameObject(name);
        // A plain live object at (x, y); every layout number in the builders above is such a
        // position.
        go.transform.position = new Vector3(x, y);
        return go;
    }

    static GameObject Child(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        // Parent first, then the parent's position, so the child starts exactly on its parent.
        go.transform.parent = parent.transform;
        go.transform.position = parent.transform.position;
        return go;
    }

    // kept out of the scene; only its copies join it
    static GameObject Prefab(string name, float colliderRadius)
    {
        GameObject go = Engine.Prefab(new GameObject(name));
        // A radius of 0 or less means no collider.
        if (colliderRadius > 0)
        {
            go.AddComponent<Collider2D>().radius = colliderRadius;
        }
        return go;
    }

    // a mana or health bar: a canvas with a child image
    static GameObject Bar(string name, string image)
    {
        GameObject bar = Prefab(name, 0);
        bar.AddComponent<Canvas>();
        Child(image, bar).AddComponent<Image>();
        return bar;
    }

    /// <summary>
    /// Adds the text to the given object itself, starting at the given string, empty by default.
    /// </summary>
    static TMP_Text Text(GameObject go, string text = "")
    {
        TMP_Text t = go.AddComponent<TMP_Text>();
        t.text = text;
        return t;
    }

    // what a scene file holds: the serialised fields, private ones included, as name, value pairs
    static void Set(object target, params object[] fieldsAndValues)
    {
        // Arguments come in pairs: the field name at even index i, its value at i + 1.
        for (int i = 0; i < fieldsAndValues.Length; i += 2)
        {
            FieldInfo field = null;
            // GetField with NonPublic does not return private fields declared in base classes, so
            // the walk climbs BaseType until a type declares the name; an unknown name climbs past
            // object and fails with an exception.
            for (Type type = target.GetType(); field == null; type = type.BaseType)
            {
                field = type.GetField((string)fieldsAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            // SetValue throws when the value does not fit the field's type.
            field.SetValue(target, fieldsAndValues[i + 1]);
        }
    }
}
