using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The scenes Home, Between, Level1..Level4 and Boss, built in code with placeholder values and blank
// art; only what their scripts need. Prefabs are built once (they survive scene loads).
// For the Loader's holders (example/Loader.cs) these builders return the level-ish prefabs:
//   HazardPrefabs.thorns = Levels.Thorns();  ObjectPrefabs.abilityWindows = Levels.AbilityWindows();
//   ObjectPrefabs.potentialSafeZoneObjects = Levels.SafeZoneObjects();
//   ObjectPrefabs.knowledgeGlass starts from Levels.Window<KnowledgeObject>(name, cost);
//   pools "Chunk" and "FastChunk" hold Levels.ChunkPrefab() and Levels.FastChunkPrefab().
public static class Levels
{
    public static void Register()
    {
        SceneManager.RegisterScene("Home", BuildHome);
        SceneManager.RegisterScene("Between", () => Build.Add<BetweenArea>("BetweenArea"));
        for (int i = 1; i <= 4; i++)
        {
            int n = i;
            SceneManager.RegisterScene("Level" + n, () => BuildLevel(n));
        }
        SceneManager.RegisterScene("Boss", BuildBoss);
    }

    // Floor from x -576 to 576 with its top at y 0 and a hole (an exit for the fall) at x 192..320,
    // plus the trigger chunks crash into.
    static void Ground()
    {
        Build.Block("Ground", null, new Vector2(-192, -32), 768, 64, "BlockEnemyBlockChunk");
        Build.Block("Ground", null, new Vector2(448, -32), 256, 64, "BlockEnemyBlockChunk");
        GameObject crash = Build.Obj("ChunkTrigger", null, new Vector2(0, -24));
        Build.Box(crash, 1152, 64, true);
        crash.layer = Build.Layer("ChunkTrigger");
        Exit(new Vector2(256, -32), 128, 64, true);
    }

    // An area exit; solid ground unless the falling state equals triggerWhenFalling.
    static AreaEnd Exit(Vector2 pos, float w, float h, bool whenFalling)
    {
        GameObject go = Build.Block(whenFalling ? "AreaEndBottom" : "AreaEndTop", null, pos, w, h, "BlockEnemyBlockChunk");
        AreaEnd end = go.AddComponent<AreaEnd>();
        end.groundCollider = go.GetComponent<BoxCollider2D>();
        end.triggerWhenFalling = whenFalling;
        return end;
    }

    // ---------------------------------------------------------------- scenes

    static void BuildHome()
    {
        // Before Home, whose Start clears the falling flag: a run that starts here starts the music,
        // and arriving falling leaves the playing playlist on.
        Build.Add<PlayMusic>("PlayMusic").playlistName = "Music";
        Home home = Build.Add<Home>("Home");
        home.loopNum = Build.Add<Text>("LoopNum", home.transform, new Vector2(0, 128));
        Build.Block("Ground", null, new Vector2(0, -32), 1152, 64, "BlockEnemyBlockChunk");
        // Walls as high as a fall home starts (y 4096).
        Build.Block("WallL", null, new Vector2(-544, 2240), 64, 4544, "Wall");
        Build.Block("WallR", null, new Vector2(544, 2240), 64, 4544, "Wall");
        // Closed above the walls like the Boss room, so nobody climbs out.
        Build.Block("Ceiling", null, new Vector2(0, 4528), 1152, 32, "BlockEnemyBlockChunk");
        // Above the start, off the x = 0 column that a player falling home drops through.
        Exit(new Vector2(-128, 176), 128, 32, false);

        FireplaceLight fire = Build.Add<FireplaceLight>("Fireplace", null, new Vector2(256, 32));
        fire.lights = Build.Sprite(Build.Obj("Lights", fire.transform));
        fire.shadows = Build.Sprite(Build.Obj("Shadows", fire.transform));
        fire.flickerRange = new FloatRange(0.1f, 0.3f);
        fire.intensityRange = new FloatRange(0.5f, 1);
        GameObject glint = Build.Obj("Glint", null, new Vector2(0, 512));
        Build.Sprite(glint);
        glint.AddComponent<BackgroundGlint>().shinyReflect = glint.AddComponent<_2dxFX_Shiny_Reflect>();
        // The player's reflection in the floor, and the wheel example.
        Reflection mirror = Build.Add<Reflection>("Reflection", null, new Vector2(0, -16));
        mirror.sR = Build.Sprite(mirror.gameObject);
        mirror.targetSR = Crumb.Main.sR;
        GameObject wheel = Build.Obj("Wheel", null, new Vector2(384, 64));
        wheel.AddComponent<Rigidbody>();
        ExampleWheelController spin = wheel.AddComponent<ExampleWheelController>();
        spin.acceleration = 10;
        spin.motionVectorRenderer = Build.Sprite(wheel);
    }

    static void BuildLevel(int n)
    {
        Walls(11, 2);
        Ground();
        Exit(new Vector2(0, 4240), 1024, 32, false);

        ChunkController chunks = Build.Add<ChunkController>("ChunkController", null, new Vector2(0, 4160));
        // Spawn boxes are only read for their bounds, so they stay off.
        chunks.spawnBox = Build.Box(chunks.gameObject, 960, 64, true);
        chunks.spawnBox.enabled = false;
        chunks.chunkPrefabs.Add(ChunkPrefab());
        chunks.fastChunkPrefabs.Add(FastChunkPrefab());
        chunks.meteorPrefabs.Add(Meteor());
        chunks.chance = 0.02f;
        chunks.fastChance = 0.01f;
        chunks.maxYDiff = 256;
        chunks.standardDrag = 0;
        chunks.fastDrag = new FloatRange(0, 1);
        chunks.fastGravity = new FloatRange(0.25f, 4);
        chunks.meteorChance = 0.01f * n;
        chunks.hazardChance = 0.2f + 0.1f * n;
        chunks.hazardSeverity = 0.5f;

        EnemyController enemies = Build.Add<EnemyController>("EnemyController", null, new Vector2(0, 2112));
        enemies.spawnBox = Build.Box(enemies.gameObject, 896, 3456, true);
        enemies.spawnBox.enabled = false;
        enemies.numEnemyRange = new IntRange(1, 1 + n);
        // Weight 2 keeps one copy of each down to the lowest hazard difficulty (0.775: loop 0, three Placards).
        foreach (Enemy e in new Enemy[] { EnemyPrefab(), AngelPrefab(), BlackCloudPrefab() })
            enemies.weightedEnemySpawns.Add(new WeightedRandomObject { gameObject = e.gameObject, weight = 2 });
        Spawn(new Vector2(-256, 640), EnemyPrefab());
        Spawn(new Vector2(256, 1408), AngelPrefab());
        Spawn(new Vector2(0, 2432), BlackCloudPrefab());

        HazardController hazards = Build.Add<HazardController>("HazardController");
        hazards.num = 4 + n;
        hazards.hazards.AddRange(new Hazard[] { Thorns(), Mine(), LittleCloud(), GlassChunk() });

        Spikes spikes = Build.Add<Spikes>("Spikes", null, new Vector2(128, 8));
        Build.Box(spikes.gameObject, 32, 16, true);
        spikes.sR = Build.Sprite(spikes.gameObject);
        SpringBoard spring = Build.Add<SpringBoard>("SpringBoard", null, new Vector2(-448, 8));
        Build.Box(spring.gameObject, 32, 16, true);
        Build.Sprite(spring.gameObject);
        spring.anim = Build.Anim(spring.gameObject);
        spring.strength = 4;

        Build.Add<FallingStarSpawner>("FallingStarSpawner").fallingStarPrefab = FallingStar();

        TreasureController treasure = Build.Add<TreasureController>("TreasureController", null, new Vector2(0, 4096));
        treasure.potentialTreasures.Add(Treasure());
        treasure.numTreasures = new IntRange(1, 2);

        Sunbeam beam = Build.Add<Sunbeam>("Sunbeam", null, new Vector2(320, 896));
        Build.Box(beam.gameObject, 128, 1024, true);
        beam.gameObject.layer = Build.Layer("Sunbeam");
        beam.pS = Build.PS("Motes", beam.transform);
        beam.beams.Add(Build.Sprite(Build.Obj("Beam", beam.transform)));
        beam.strength = 0.5f;

        // The sky that chases a falling player down (shown only while falling).
        FallingSky sky = Build.Add<FallingSky>("FallingSky", null, new Vector2(0, 4096));
        sky.rB = Build.Body(sky.gameObject, 0, true);
        // Its solid part sits above the point a fall starts from (both are at y 4096).
        sky.container = Build.Obj("Sky", sky.transform, new Vector2(0, 256));
        Build.Box(sky.container, 1024, 64);
        Build.Sprite(sky.container);
        sky.pS = Build.PS("Dust", sky.transform);
        sky.aS = sky.gameObject.AddComponent<AudioSource>();

        // No AreaDefaults: AreaController starts a falling player at the top, a climbing one at the bottom.
        if (n == 1)
        {
            Build.Add<RunStart>("RunStart");
            // Within a walk of the start, so a short typed session can take an ability, buy and
            // earn silver: a free ability window, two knowledge offers and a low enemy spawn.
            Object.Instantiate(Ju.RandomListElement(AbilityWindows()), new Vector2(64, 48), Quaternion.identity).cost = 0;
            Build.Add<RandomKnowledge>("KnowledgeOffers", null, new Vector2(-320, 48)).num = 2;
            Spawn(new Vector2(384, 160), EnemyPrefab());
        }
    }

    static void BuildBoss()
    {
        // Entered only climbing, so its start is a fixed value.
        Build.Add<AreaDefaults>("AreaDefaults").cameraBackgroundColor = new Color(0.2f, 0.2f, 0.8f);
        Walls(4, 0);
        Ground();
        // The room is left by its floor once the boss is dead, or by the throne: its ceiling is a plain block.
        Build.Block("Ceiling", null, new Vector2(0, 1552), 1024, 32, "BlockEnemyBlockChunk");

        FallingStarSpawner stars = Build.Add<FallingStarSpawner>("FallingStarSpawner");
        stars.fallingStarPrefab = FallingStar();
        stars.delay = 6;

        // The throne waits under thorns until the boss dies.
        GameObject thorns = Build.Obj("ThroneThorns", null, new Vector2(0, 24));
        for (int i = -1; i <= 1; i++)
            ThornsOn(Build.Obj("Thorns", thorns.transform, new Vector2(i * 24, 0)));
        VictoryThrone throne = Build.Add<VictoryThrone>("VictoryThrone", null, new Vector2(0, 24));
        Build.Box(throne.gameObject, 64, 48, true);
        Build.Sprite(throne.gameObject);
        throne.panTarget = Build.Obj("PanTarget", throne.transform, new Vector2(0, 256)).transform;
        throne.sitPS = Build.PS("SitPS", throne.transform);
        throne.progress = new FloatRange(0, 2);
        throne.gameObject.SetActive(false);

        // Ledges within a held jump of the floor, to jump on the boss from.
        Build.Block("Ledge", null, new Vector2(-256, 96), 128, 16, "BlockChunk");
        Build.Block("Ledge", null, new Vector2(256, 96), 128, 16, "BlockChunk");
        Boss boss = EnemyBody<Boss>(Build.Obj("Boss", null, new Vector2(0, 160)), 96, 5);
        boss.defaulSprite = boss.lookLeftSprite = boss.lookRightSprite = Build.BlankSprite;
        boss.deathExplosion = Build.PS("DeathExplosion", boss.transform);
        boss.rainClouds = Build.PS("RainClouds", boss.transform, new Vector2(0, 256));
        // The rain falls from the boss onto the floor in a short burst.
        boss.deathRain = Build.PS("DeathRain", boss.transform, new Vector2(0, -96));
        boss.deathRain.gameObject.AddComponent<DamageParticle>();
        Loader.Damaging(boss.deathRain, 256, 1);
        boss.deathCloud = Cloud(boss.transform, 256);
        boss.fallingStarSpawner = stars;
        boss.victoryThrone = throne.gameObject;
        boss.thorns = thorns;
        boss.sightDist = 2048;
        boss.attackCooldown = new FloatRange(0, 3);
        boss.damage = 1;
        boss.power = 500;
        boss.canBeJumpedOn = true;
        boss.bounce = 1;
    }

    // ---------------------------------------------------------------- walls and safe zones

    static WallController Walls(int sections, int safeZones)
    {
        WallController w = Build.Add<WallController>("WallController");
        w.sections = sections;
        w.numSafeZones = safeZones;
        w.leftWallPrefabs.Add(Wall(true));
        w.rightWallPrefabs.Add(Wall(false));
        w.leftSafeZonePrefabs.Add(SafeZone(true));
        w.rightSafeZonePrefabs.Add(SafeZone(false));
        return w;
    }

    static GameObject wallL, wallR;
    static SafeZone zoneL, zoneR;

    // One wall section, 64 wide and 384 high, stainable, with a coloured side facing inward.
    static GameObject Wall(bool left)
    {
        if (left ? wallL : wallR) return left ? wallL : wallR;
        GameObject w = Build.Prefab(left ? "WallLeft" : "WallRight");
        WallBlock(w);
        WallSides sides = w.AddComponent<WallSides>();
        sides.sides.Add(Build.Sprite(Build.Obj("Side", w.transform, new Vector2(left ? 32 : -32, 0))));
        return left ? (wallL = w) : (wallR = w);
    }

    static void WallBlock(GameObject go)
    {
        go.layer = Build.Layer("Wall");
        Build.Box(go, 64, 384);
        Build.Sprite(go);
        go.AddComponent<Stainable>();
    }

    // Replaces a wall section (it sits 64 inward of it): the wall piece, a ledge and the spawn point
    // of its content (an ability window or the knowledge offers). The ledge is 64 wide, so a wall
    // jump gets round it when the other wall has one at the same height.
    static SafeZone SafeZone(bool left)
    {
        if (left ? zoneL : zoneR) return left ? zoneL : zoneR;
        float s = left ? 1 : -1;
        SafeZone z = Build.Prefab(left ? "SafeZoneLeft" : "SafeZoneRight").AddComponent<SafeZone>();
        WallBlock(Build.Obj("Wall", z.transform, new Vector2(-64 * s, 0)));
        Build.Block("Ledge", z.transform, new Vector2(0, -136), 64, 16, "Wall");
        z.spawnPoint = Build.Obj("SpawnPoint", z.transform, new Vector2(96 * s, -96)).transform;
        return left ? (zoneL = z) : (zoneR = z);
    }

    static List<AbilityWindow> abilityWindows;

    // One ability window for each Ability.
    public static List<AbilityWindow> AbilityWindows()
    {
        if (abilityWindows != null && abilityWindows[0]) return abilityWindows;
        abilityWindows = new List<AbilityWindow>();
        foreach (Ability a in System.Enum.GetValues(typeof(Ability)))
        {
            AbilityWindow w = Window<AbilityWindow>("AbilityWindow" + a, 3);
            w.ability = a;
            w.glowPS = Build.PS("Glow", w.transform);
            w.selectedPS = Build.PS("Selected", w.transform);
            abilityWindows.Add(w);
        }
        return abilityWindows;
    }

    // A purchase window prefab: sprite, cost plate and glow burst.
    public static T Window<T>(string name, int cost) where T : PurchaseWindow
    {
        T w = Build.Prefab(name).AddComponent<T>();
        w.sR = Build.Sprite(w.gameObject);
        w.cost = cost;
        w.costPlate = Build.Add<Text>("CostPlate", w.transform, new Vector2(0, -48));
        w.glowBurst = Build.PS("GlowBurst", w.transform);
        w.glowBurst.gameObject.AddComponent<ParticleSystemRenderer>();
        return w;
    }

    static List<GameObject> safeZoneObjects;

    // Two knowledge offers side by side.
    public static List<GameObject> SafeZoneObjects()
    {
        if (safeZoneObjects != null && safeZoneObjects[0]) return safeZoneObjects;
        RandomKnowledge k = Build.Prefab("KnowledgeOffers").AddComponent<RandomKnowledge>();
        k.num = 2;
        return safeZoneObjects = Build.List(k.gameObject);
    }

    // ---------------------------------------------------------------- chunks

    static Chunk chunk, fastChunk, meteor;

    public static Chunk ChunkPrefab() { if (!chunk) chunk = MakeChunk("Chunk", 32, false, true); return chunk; }
    public static Chunk FastChunkPrefab() { if (!fastChunk) fastChunk = MakeChunk("FastChunk", 16, true, true); return fastChunk; }

    static Chunk Meteor()
    {
        if (meteor) return meteor;
        meteor = MakeChunk("Meteor", 24, true, false);
        meteor.alwaysDangerous = meteor.destroysHazards = true;
        meteor.maxMagnitude = 400;
        meteor.canStartRotated = false;
        return meteor;
    }

    // A falling square block of half-width radius on the Chunk layer, stainable, with its comet
    // fire (off until it turns dangerous).
    static Chunk MakeChunk(string name, int radius, bool fast, bool pooled)
    {
        GameObject g = Build.Prefab(name);
        g.tag = "Chunk";
        g.layer = Build.Layer("Chunk");
        Build.Sprite(g);
        Chunk c = g.AddComponent<Chunk>();
        c.rB = Build.Body(g, 0.5f);
        c.chunkCollider = Build.Box(g, radius * 2, radius * 2);
        // The same box meets enemies' triggers (a second trigger would crash twice into the ground).
        c.enemyHitCollider = c.chunkCollider;
        c.stainable = g.AddComponent<Stainable>();
        c.cometFire = Build.Add<CometFire>("CometFire", g.transform);
        c.cometFire.innerPS = Build.PS("Inner", c.cometFire.transform);
        c.cometFire.outerPS = Build.PS("Outer", c.cometFire.transform);
        c.cometFire.gameObject.SetActive(false);
        c.radius = radius;
        c.fast = fast;
        // Fast chunks may fall faster than 60, past which danger builds.
        if (fast) c.maxMagnitude = 150;
        c.pooled = pooled;
        c.canStartRotated = true;
        c.checkForOverlap = !fast;
        return c;
    }

    // ---------------------------------------------------------------- enemies

    static Enemy enemy;
    static Angel angel;
    static BlackCloud blackCloud;

    // An entity body: solid box on the Enemy layer, a larger trigger for touching the player, blank
    // sprite, animator whose "Die" ends in AnimationDie.die.
    static T EnemyBody<T>(GameObject g, float size, int health) where T : Enemy
    {
        g.tag = "Enemy";
        T e = g.AddComponent<T>();
        e.rB = Build.Body(g, 0);
        e.sR = Build.Sprite(g);
        e.anim = Build.Anim(g);
        e.anim.defaultState = "Fly";
        // The solid box sits on a child on the Enemy layer, which the Player layer doesn't meet; the
        // trigger stays on the enemy's own object (Default layer), so it still touches the player.
        GameObject solid = Build.Obj("Solid", g.transform);
        solid.layer = Build.Layer("Enemy");
        e.entityCollider = Build.Box(solid, size, size);
        Build.Box(g, size + 8, size + 8, true);
        g.AddComponent<AnimationDie>().anim = e.anim;
        e.stats.health = new IntRange(health, health);
        e.rB.drag = 2;
        e.moveSpeed = e.airMoveSpeed = 200;
        e.sightDist = 512;
        e.attackCooldown = new FloatRange(0, 2);
        e.damage = 1;
        e.power = 500;
        e.bounce = 1;
        e.canBeJumpedOn = true;
        e.watchesPlayer = true;
        e.silver = 2;
        e.flapAS = g.AddComponent<AudioSource>();
        // The flapping loop stops while the game is paused.
        g.AddComponent<PauseAudioWhenPaused>().aS = e.flapAS;
        e.animSprites.Add(Build.BlankSprite);
        return e;
    }

    public static Enemy EnemyPrefab()
    {
        if (enemy) return enemy;
        enemy = EnemyBody<Enemy>(Build.Prefab("Enemy"), 32, 2);
        enemy.followsPlayer = true;
        return enemy;
    }

    public static Angel AngelPrefab()
    {
        if (angel) return angel;
        angel = EnemyBody<Angel>(Build.Prefab("Angel"), 32, 3);
        angel.sightDist = 768;
        angel.attackCooldown = new FloatRange(0, 3);
        angel.projectileSpeed = 300;
        GameObject fx = Build.Obj("ShootEffects", angel.transform);
        angel.shootEffectsAnim = Build.Anim(fx);
        fx.AddComponent<EnemyAnimHelper>().angel = angel;
        for (int i = 1; i <= 2; i++)
        {
            GameObject stone = Build.Obj("TailStone", angel.transform, new Vector2(0, -16 * i));
            Build.Sprite(stone);
            angel.tailStoneRBs.Add(Build.Body(stone, 1, true));
        }
        return angel;
    }

    public static BlackCloud BlackCloudPrefab()
    {
        if (blackCloud) return blackCloud;
        blackCloud = EnemyBody<BlackCloud>(Build.Prefab("BlackCloud"), 48, 3);
        blackCloud.followsPlayer = true;
        blackCloud.moveSpeed = blackCloud.airMoveSpeed = 100;
        blackCloud.deathCloud = Cloud(blackCloud.transform, 128);
        return blackCloud;
    }

    // A death cloud hurting the player within radius after 1 s.
    static DeathCloud Cloud(Transform parent, float radius)
    {
        DeathCloud d = Build.Add<DeathCloud>("DeathCloud", parent);
        d.stats.Add(new DeathCloud.DeathCloudStats { pS = Build.PS("CloudPS", d.transform), radius = radius, delay = 1 });
        return d;
    }

    static EnemySpawn Spawn(Vector2 pos, Enemy prefab)
    {
        EnemySpawn s = Build.Add<EnemySpawn>("EnemySpawn" + prefab.name, null, pos);
        s.enemyPrefab = prefab;
        s.spawningProgressImage = Build.Add<Image>("Progress", s.transform);
        s.glow = Build.Obj("Glow", s.transform);
        Build.Sprite(s.glow);
        s.hasSilverColor = Color.yellow;
        s.noSilverColor = Color.gray;
        s.spawnTime = 8;
        return s;
    }

    // ---------------------------------------------------------------- hazards

    static Thorns thorns;
    static Mine mine;
    static LittleCloud littleCloud;
    static GlassChunk glassChunk;
    static FallingStar fallingStar;
    static GameObject treasure;

    // A hazard of type T: trigger (or solid) box on the Hazard layer, tagged Hazard, blank sprite.
    static T HazardBody<T>(GameObject g, float w, float h, bool trigger = true) where T : Hazard
    {
        g.tag = "Hazard";
        g.layer = Build.Layer("Hazard");
        Build.Box(g, w, h, trigger);
        T hz = g.AddComponent<T>();
        hz.sR = Build.Sprite(g);
        return hz;
    }

    public static Thorns Thorns()
    {
        if (!thorns) thorns = ThornsOn(Build.Prefab("Thorns"));
        return thorns;
    }

    static Thorns ThornsOn(GameObject g)
    {
        Thorns t = HazardBody<Thorns>(g, 16, 16);
        t.playerHitSprite = Build.BlankSprite;
        return t;
    }

    static Mine Mine()
    {
        if (!mine) mine = HazardBody<Mine>(Build.Prefab("Mine"), 24, 24);
        return mine;
    }

    static LittleCloud LittleCloud()
    {
        if (littleCloud) return littleCloud;
        littleCloud = HazardBody<LittleCloud>(Build.Prefab("LittleCloud"), 48, 24);
        littleCloud.rain = Build.PS("Rain", littleCloud.transform);
        littleCloud.ambientPS = Build.PS("Ambient", littleCloud.transform);
        littleCloud.deathPS = Build.PS("Death", littleCloud.transform);
        return littleCloud;
    }

    static GlassChunk GlassChunk()
    {
        if (!glassChunk) glassChunk = HazardBody<GlassChunk>(Build.Prefab("GlassChunk"), 48, 48, false);
        return glassChunk;
    }

    static FallingStar FallingStar()
    {
        if (fallingStar) return fallingStar;
        fallingStar = HazardBody<FallingStar>(Build.Prefab("FallingStar"), 16, 16);
        fallingStar.rB = Build.Body(fallingStar.gameObject, 0);
        // Its impulse is its aim (about 1024 long) times its speed: the mass makes the fall last about a second.
        fallingStar.rB.mass = 100;
        fallingStar.pS = Build.PS("Trail", fallingStar.transform);
        return fallingStar;
    }

    // A big falling coin: collected on touch, gone after a minute.
    static GameObject Treasure()
    {
        if (treasure) return treasure;
        treasure = Build.Prefab("Treasure");
        PieceOfSilver p = treasure.AddComponent<PieceOfSilver>();
        p.sR = Build.Sprite(treasure);
        p.anim = Build.Anim(treasure);
        p.rB = Build.Body(treasure, 0.25f);
        p.coinCollider = Build.Box(treasure, 32, 32, true);
        Build.Box(treasure, 24, 24);
        p.duration = 60;
        return treasure;
    }
}
