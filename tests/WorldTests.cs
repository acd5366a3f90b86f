using System.Collections;
using System.Linq;
using System.Reflection;
using PathologicalGames;
using Steamworks;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// Enemies, hazards, level, boss and Steam, and their rules.
public class WorldTests : GameTest
{
    static Crumb crumb => Crumb.Main;
    static T[] All<T>() where T : Object => Object.FindObjectsOfType<T>();

    static void place(float x, float y, float vy = 0) => (crumb.transform.position, crumb.rB.velocity) = (new Vector2(x, y), new Vector2(0, vy));

    // The stand-in account outlives a test: empty it (if clear); the game reads it again.
    static void ClearSteamAccount(bool clear = true)
    {
        foreach (FieldInfo f in typeof(SteamUserStats).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
            if (clear && f.GetValue(null) is IDictionary d) d.Clear();
            else if (clear && f.GetValue(null) is System.Collections.Generic.HashSet<string> h) h.Clear();
        SteamStatsAndAchievements.Main.enabled = false;
        SteamStatsAndAchievements.Main.enabled = true;
        Frames(3);
    }

    static bool Achieved(string name) => SteamUserStats.GetAchievement(name, out bool achieved) && achieved;

    // Stops chunks, falling stars and wandering enemies.
    static void Calm()
    {
        ChunkController.Main.gameObject.SetActive(false);
        All<FallingStarSpawner>()[0].gameObject.SetActive(false);
        foreach (Chunk c in All<Chunk>()) c.gameObject.SetActive(false);
        foreach (Enemy e in All<Enemy>()) e.gameObject.SetActive(e.spawner);
    }

    static EnemySpawn SpawnAt(float x, float y) => All<EnemySpawn>().Single(s => s.transform.position == new Vector3(x, y));

    [Fact]
    public void EnemiesSpawnChaseHurtGetJumpedOnShootCloudAndDropSilver()
    {
        Run("load Level1", "frames 40");
        Calm();
        EnemySpawn spawn = SpawnAt(384, 160);
        Enemy enemy = spawn.enemy;
        // In sight it chases and hurts.
        place(250, 12);
        Frames(180);
        Assert.True(enemy.transform.position.x < 384 && crumb.stats.health.min < 5, "chases and hurts");
        // Jumped on, it bounces the player and takes a hit; two kill it.
        for (int i = 0; i < 2; i++)
        {
            place(-128, 12);
            Frames(70);
            place(enemy.transform.position.x, enemy.transform.position.y + 26, -100);
            Frames(2);
            Assert.True(crumb.rB.velocity.y > 0, "bounce");
        }
        place(-128, 12);
        Frames(2);
        Assert.True(enemy.dead && All<PieceOfSilver>().Count(p => p.name.StartsWith("PieceOfSilver")) == 2, "dies, drops 2");
        // The spawner makes a new one.
        Frames(8 * 60 + 5);
        Assert.True(spawn.enemy && spawn.enemy != enemy, "respawns");
        // An angel in sight winds up and shoots.
        Angel angel = All<Angel>()[0];
        angel.transform.position = new Vector2(0, 300);
        Assert.Contains("[sound] Shoot at", Printed(() => Frames(450)));
        angel.gameObject.SetActive(false);
        // A hit black cloud sets off its cloud, which hurts after a delay.
        BlackCloud cloud = All<BlackCloud>()[0];
        cloud.followsPlayer = false;
        cloud.transform.position = new Vector3(-38, 72);
        crumb.stats.health.min = 5;
        cloud.takeHit(1, 0, cloud.transform.position, false);
        Frames(130);
        Assert.True(crumb.stats.health.min < 5, "cloud hurts");
    }

    [Fact]
    public void HazardsArePlacedHurtOrThrowThePlayerAndExplosionsPushAndHurt()
    {
        Run("load Level1", "frames 30");
        // Hazards are kept 64 from the walls, 512 from bottom and top.
        var placed = All<Hazard>().Where(h => !h.transform.parent).ToList();
        Assert.InRange(placed.Count, 3, 8);
        Assert.All(placed, h => Assert.True(Mathf.Abs(h.transform.position.x) <= 480 && h.transform.position.y >= 512 && h.transform.position.y <= 3712));
        Calm();
        Hazard at(int i) => Object.Instantiate(All<HazardController>()[0].hazards[i], crumb.transform.position, Quaternion.identity);
        // Thorns hit and go; a mine hits and throws up.
        Hazard thorns = at(0);
        Frames(2);
        Assert.True(crumb.stats.health.min == 4 && !thorns);
        Frames(70);
        Hazard mine = at(1);
        Frames(2);
        Assert.True(crumb.stats.health.min == 3 && crumb.rB.velocity.y > 100 && !mine);
        // A little cloud refills extra jumps and lifts.
        Frames(70);
        place(-128, 200);
        crumb.extraJumps = new IntRange(0, 2);
        at(2);
        Frames(2);
        Assert.True(crumb.extraJumps.min == 2 && crumb.rB.velocity.y > 100 && crumb.stats.health.min == 3);
        // Spikes hurt only when moved into; a spring throws up.
        place(128, 22, 60);
        Frames(2);
        int health = crumb.stats.health.min;
        place(-128, 12);
        Frames(2);
        place(128, 30, -200);
        Frames(3);
        Assert.True(health == 3 && crumb.stats.health.min == 2, "spikes");
        place(-448, 30, -100);
        Frames(6);
        Assert.True(crumb.rB.velocity.y > 100, "spring");
        // An explosion pushes and its particles hurt; their unset sound ("") plays nothing.
        place(-128, 12);
        Frames(70);
        PoolController.SpawnRandomParticle("Explosion", new Vector2(-100, 12));
        Assert.DoesNotContain("[sound]  at", Printed(() => Frames(2)));
        Assert.True(crumb.rB.velocity.x < -10 && crumb.stats.health.min == 1, "pushed and hurt");
        // Glass drops one silver per Trash.
        PlayerKnowledge.Main.knowledgeDict[Knowledge.Name.Trash].quantity = 2;
        int silver = All<PieceOfSilver>().Length;
        at(3).destroy();
        Assert.Equal(silver + 2, All<PieceOfSilver>().Length);
    }

    [Fact]
    public void FallingStarsFlyAtThePlayerAtDifficultySpeedAndTheirSpotsEndAtThePathEnd()
    {
        Run("load Level1", "frames 2");
        FallingStarSpawner spawner = All<FallingStarSpawner>()[0];
        // A star that rose from -1000 to -200 leaves no spot past -200.
        FallingStar risen = Object.Instantiate(spawner.fallingStarPrefab, new Vector2(0, -1000), Quaternion.identity);
        risen.transform.position = new Vector2(0, -200);
        Frames(200);
        Assert.Empty(All<ExplosionStart>());
        // After 10 s a star starts 1024 above the player, aimed at it, and falls for a moment.
        Frames(390);
        FallingStar star = null;
        for (int i = 0; i < 60 && !(star = All<FallingStar>().FirstOrDefault(s => s != risen)); i++)
            Frames(1);
        Vector2 aim = star.rB.velocity * star.rB.mass / 100;
        Assert.Equal(-1024, aim.y, 1);
        Assert.InRange(crumb.transform.position.x - aim.x, -544, 544);
        Frames(20);
        Assert.True(star.transform.position.y > crumb.transform.position.y + 200, "falls for a while");
        // Speed: 100 per unit of aim times hazard difficulty (3 at loop 3).
        LoopController.Main.loopCount = 3;
        spawner.multiShot(1, 0);
        FallingStar first = star;
        for (int i = 0; i < 5 && !(star = All<FallingStar>().FirstOrDefault(s => s != risen && s != first)); i++)
            Frames(1);
        Assert.InRange(star.rB.velocity.magnitude * star.rB.mass / 300, 1000, 1300);
        // Falling, the sky shows and comes down.
        LoopController.Main.falling = true;
        Run("load Level1", "frames 240");
        FallingSky sky = All<FallingSky>()[0];
        Assert.True(sky.container.activeSelf && sky.transform.position.y < 4096);
    }

    [Fact]
    public void EnemySpawnCountsSilverPerSpawnPointAcrossRespawns()
    {
        Run("load Level1", "frames 40");
        Calm();
        // 4 spawns of 2 silver.
        Assert.Equal(8, TotalSilver.Main.total);
        EnemySpawn spawn = SpawnAt(-256, 640);
        // Not killed by the player: silver counts once collected.
        spawn.enemy.takeHit(2, 0, spawn.transform.position, false, false, null, false);
        Frames(30);
        PieceOfSilver[] pieces = All<PieceOfSilver>().Where(p => p.enemySpawn == spawn).ToArray();
        Assert.True(pieces.Length == 2 && spawn.silverCollected == 0);
        // In trigger reach, not inside the player (solid boxes push apart).
        pieces[0].transform.position = crumb.transform.position + new Vector3(14, 0);
        pieces[0].rB.velocity = Vector2.zero;
        Frames(2);
        Assert.Equal(1, spawn.silverCollected);
        // A respawn carries the silver left; a player's kill credits at once.
        Frames(8 * 60 + 5);
        Assert.True(spawn.enemy.silver == 1 && !spawn.glow.activeSelf);
        spawn.enemy.takeHit(2, 0, spawn.transform.position, false);
        Frames(3);
        Assert.True(spawn.silverCollected == 2 && spawn.glow.activeSelf);
        Frames(8 * 60 + 5);
        Assert.Equal(0, spawn.enemy.silver);
    }

    [Fact]
    public void LevelBuildsWallsSafeZonesChunksAndTreasures()
    {
        Run("load Level1", "frames 120");
        WallController walls = WallController.Main;
        Assert.True(walls.safeZones.Count == 2 && walls.leftWalls.Count + walls.rightWalls.Count == 20);
        SafeZone ability = walls.safeZones.Single(z => z.abilitySpawn), offers = walls.safeZones.Single(z => !z.abilitySpawn);
        Assert.Contains(All<AbilityWindow>(), w => w.transform.position == ability.spawnPoint.position);
        Assert.Contains(All<RandomKnowledge>(), k => k.transform.position == offers.spawnPoint.position);
        // Chunks fill the tower and fall.
        Chunk chunk = All<Chunk>().First(c => !c.fast && c.transform.position.y > 1000);
        float y = chunk.transform.position.y;
        Frames(30);
        Assert.True(ChunkController.Main.numChunks > 5 && chunk.transform.position.y < y, "falls");
        // A fast chunk at top speed turns dangerous, with comet fire.
        Chunk fast = Object.Instantiate(ChunkController.Main.fastChunkPrefabs[0], new Vector2(0, 3000), Quaternion.identity);
        fast.setDangerous(true);
        fast.rB.velocity = new Vector2(0, -1000);
        Frames(150);
        Assert.True(fast.isDangerous() && fast.cometFire.gameObject.activeSelf, "dangerous");
        // A chunk crashes on the ground and goes, its stains too.
        place(450, 12);
        Chunk low = All<Chunk>().Where(c => !c.fast).OrderBy(c => c.transform.position.y).First();
        Assert.NotNull(low.stainable.stain(low.transform.position));
        SpriteRenderer made = low.stainable.stain(PoolManager.Pools["Stain"].prefabs.Values.First().GetComponent<SpriteRenderer>(), low.transform.position + Vector3.up * 20);
        low.rB.velocity = new Vector2(0, -50);
        Assert.Contains("ChunkCrash", Printed(() => { for (int i = 0; i < 900 && low.gameObject.activeInHierarchy; i++) Frames(1); }));
        Assert.True(!low.gameObject.activeInHierarchy && low.stainable.stains.Count == 0);
        Frames(1);
        Assert.False(made);
        // A dangerous chunk hurts.
        Object.Instantiate(ChunkController.Main.meteorPrefabs[0], crumb.transform.position + new Vector3(0, 60), Quaternion.identity).rB.velocity = new Vector2(0, -400);
        Frames(5);
        Assert.True(crumb.stats.health.min < 5, "meteor");
        // A treasure shows and falls.
        Assert.Contains(All<TreasureController>()[0].treasures, t => t && t.activeSelf && t.transform.position.y < 4096);
    }

    [Fact]
    public void AChunkRemovedBeforeItsCrashEndsIsCountedOnce()
    {
        Run("load Level1", "frames 2");
        Calm();
        Chunk chunk = PoolController.SpawnRandom("Chunk", new Vector2(0, 80)).GetComponent<Chunk>();
        int count = ChunkController.Main.numChunks;
        chunk.rB.velocity = new Vector2(0, -50);
        string printed = "";
        for (int i = 0; i < 300 && !printed.Contains("ChunkCrash"); i++) printed += Printed(() => Frames(1));
        Assert.Contains("ChunkCrash", printed);
        // It falls out of the area before the crash's delayed removal.
        chunk.transform.position = new Vector2(0, -300);
        Frames(30);
        Assert.Equal(count - 1, ChunkController.Main.numChunks);
    }

    [Fact]
    public void SafeZonesStayInTheMiddleOfTheTowerAndApartFromEachOther()
    {
        Run("load Level1", "frames 2");
        WallController level = WallController.Main, walls = new GameObject("Walls").AddComponent<WallController>();
        (walls.leftWallPrefabs, walls.rightWallPrefabs, walls.leftSafeZonePrefabs, walls.rightSafeZonePrefabs, walls.numSafeZones) =
            (level.leftWallPrefabs, level.rightWallPrefabs, level.leftSafeZonePrefabs, level.rightSafeZonePrefabs, 30);
        Frames(2);
        // One a section at most; rows 2..8 of 11, none within two rows on a side.
        Assert.True(walls.numSafeZones == 22 && walls.safeZones.Count >= 6 && walls.safeZones.Count <= 8);
        Assert.All(walls.safeZones, z => Assert.InRange(z.transform.position.y, 844.8f, 3379.2f));
        foreach (SafeZone a in walls.safeZones)
            Assert.All(walls.safeZones.Where(b => b != a), b => Assert.True(Vector2.Distance(a.transform.position, b.transform.position) >= 768));
        Assert.Single(walls.safeZones, z => z.abilitySpawn);
        Assert.Equal(22 - walls.safeZones.Count, walls.leftWalls.Count + walls.rightWalls.Count);
    }

    [Fact]
    public void AnEnemyOnThePlayersHeadDoesNotPinItButStillTouchesIt()
    {
        Object.Instantiate(Levels.EnemyPrefab(), crumb.transform.position + new Vector3(0, 30), Quaternion.identity);
        Run("aim -128 400", "frames 5");
        Assert.Equal(4, crumb.stats.health.min);
        crumb.stats.invincible = true;
        Run("frames 30", "press Jump", "frames 20", "release Jump");
        Assert.True(crumb.transform.position.y > 60);
    }

    [Fact]
    public void BossHitsRetaliatesDiesAndTheThroneEndsTheRunWithAScore()
    {
        ClearSteamAccount();
        Run("load Boss", "frames 10");
        Boss boss = All<Boss>()[0];
        // Its death rain hurts.
        place(100, 12);
        boss.deathRain.Play();
        Frames(5);
        Assert.Equal(4, crumb.stats.health.min);
        // Jumped on, it loses health and answers with cloud or rain.
        Frames(130);
        place(0, boss.transform.position.y + 64, -100);
        Frames(4);
        Assert.True(boss.stats.health.min == 4 && (boss.deathCloud.stats[0].pS.isPlaying || boss.deathRain.isPlaying), "retaliates");
        place(-400, 12);
        Frames(130);
        boss.takeHit(4, 0, boss.transform.position, true);
        Assert.True(boss.dead && LoopController.Main.falling);
        Frames(100);
        Assert.True(boss.victoryThrone.activeSelf && !boss.thorns.activeSelf && !boss.gameObject.activeSelf);
        // 2 s on the throne win; the score shows and is uploaded.
        crumb.stats.health.min = 5;
        place(0, 12);
        PlayerSilver.Main.amount = 20;
        string printed = Printed(() => { for (int i = 0; i < 3000 && !ScorePanel.Main.scoreContainer.activeSelf; i++) Frames(1); Frames(10); });
        Assert.InRange(int.Parse(ScorePanel.Main.scoreText.text) - HighScore.score, 0, 1);
        Assert.Contains("leaderboard Score: uploaded " + HighScore.score, printed);
        Assert.True(Achieved("ACH_WIN_WITHOUT_ABILITY"));
        // Any key starts the next run.
        Run("frames 60", "press Jump", "frames 2", "release Jump", "frames 60");
        Assert.True(Game.Scene == "Home" && PlayerController.Main.gameObject.activeSelf);
    }

    [Fact]
    public void TheNextRunHidesTheScorePanelSoTheNextWinRevealsItOneByOne()
    {
        Run("load Boss", "frames 5");
        GameObject[] boxes = { ScorePanel.Main.silverContainer, ScorePanel.Main.timeContainer, ScorePanel.Main.scoreContainer };
        ScorePanel.Main.display();
        Run("frames 200", "press Jump", "frames 2", "release Jump", "frames 5");
        Assert.Equal("Home", Game.Scene);
        Assert.All(boxes, b => Assert.False(b.activeSelf));
        ScorePanel.Main.display();
        Frames(2);
        Assert.Equal(new[] { true, false, false }, boxes.Select(b => b.activeSelf));
    }

    [Fact]
    public void ScoreIsSilverPerTenThousandSecondsAndTheHighScoreIsKept()
    {
        Run("load Level1", "frames 5");
        TimeController.Main.enabled = false;
        (TimeController.Main.timeSinceStart, HighScore.score, PlayerSilver.Main.amount) = (3665, 100, 50);
        ScorePanel.Main.display();
        Frames(130);
        Assert.Equal(("61:05", "136", 136), (ScorePanel.Main.timeText.text, ScorePanel.Main.scoreText.text, HighScore.score));
        PlayerSilver.Main.amount = 10;
        ScorePanel.Main.display();
        Frames(130);
        Assert.Equal(("27", 136), (ScorePanel.Main.scoreText.text, HighScore.score));
    }

    [Fact]
    public void SteamStoresAchievementsWinsAndBestLeaderboardScores()
    {
        ClearSteamAccount();
        Run("load Level1", "frames 5");
        SteamStatsAndAchievements.Main.EndGame();
        Frames(5);
        // A win that unlocks nothing is stored too.
        SteamStatsAndAchievements.Main.EndGame();
        Frames(5);
        ClearSteamAccount(false);
        SteamUserStats.GetStat("NumWins", out int wins);
        Assert.True(wins == 2 && Achieved("ACH_LEAVE_HOME") && Achieved("ACH_WIN_1_GAME"));
        // Time keeps the lowest.
        SteamLeaderboards.main.updateLeaderboard("Time", 100);
        SteamLeaderboards.main.updateLeaderboard("Time", 200);
        Assert.Matches("Time: uploaded 200, best (100|[1-9]?[0-9])\\b", Printed(() => Frames(3)));
    }

    [Fact]
    public void EachAchievementUnlocksOnItsOwnCondition()
    {
        ClearSteamAccount();
        string[] won = { "ACH_WIN_GAME_PLUS", "ACH_WIN_WITHOUT_ABILITY", "ACH_WIN_WITHOUT_SILVER", "ACH_WIN_WITH_30_SILVER", "ACH_LEVEL_WITHOUT_DAMAGE" };
        // Six wins with an ability, silver collected, 29 left, a hit, no loop.
        (PlayerController.Main.hasHadAnAbility, PlayerSilver.Main.totalCollected, PlayerSilver.Main.amount, crumb.stats.totalDamageTaken) = (true, 5, 29, 1);
        for (int i = 0; i < 6; i++)
            SteamStatsAndAchievements.Main.EndGame();
        Frames(2);
        Assert.True(Achieved("ACH_WIN_1_GAME") && !Achieved("ACH_WIN_7_GAMES"));
        Assert.DoesNotContain(won, Achieved);
        // The seventh meets every condition.
        (PlayerController.Main.hasHadAnAbility, PlayerSilver.Main.totalCollected, PlayerSilver.Main.amount, crumb.stats.totalDamageTaken) = (false, 0, 30, 0);
        LoopController.Main.loopCount = 1;
        SteamStatsAndAchievements.Main.EndGame();
        Frames(2);
        Assert.All(won.Append("ACH_WIN_7_GAMES"), a => Assert.True(Achieved(a), a));
        // Each area reached.
        string[] areas = { "ACH_LEAVE_HOME", "ACH_REACH_SKY", "ACH_REACH_SPACE", "ACH_REACH_KINGDOM" };
        for (int i = 0; i < 4; i++, Frames(2))
        {
            Assert.False(Achieved(areas[i]), areas[i]);
            AreaController.Main.currentArea = AreaController.Main.areas.Find(a => a.areaName == "Level" + (i + 1));
        }
        Assert.All(areas, a => Assert.True(Achieved(a), a));
    }

    [Fact]
    public void StandingOnTheBottomExitAsTheBossDiesLeadsOnThroughBetween()
    {
        Run("load Boss", "frames 10");
        place(256, 12);
        Frames(30);
        // The solid exit turns into a trigger under the player: that is an Enter.
        All<Boss>()[0].takeHit(5, 0, Vector2.zero, true);
        Frames(100);
        Assert.Equal(("Level4", "Level4"), (Game.Scene, AreaController.Main.currentArea.areaName));
    }

    [Fact]
    public void BodiesThatMeetShareTheirSpeedAndOnlyWhatRestsOnABodyRidesIt()
    {
        Run("load Level1", "frames 40");
        Calm();
        // Jumping into a rising chunk from below, the player is not carried up: it drops back and can jump again.
        Chunk chunk = PoolController.SpawnRandom("Chunk", new Vector2(-128, 90)).GetComponent<Chunk>();
        chunk.rB.velocity = new Vector2(0, 40);
        Run("aim -128 400", "press Jump", "frames 20", "release Jump", "frames 60");
        Assert.True(crumb.grounded && crumb.transform.position.y < 13, "drops back");
        Run("press Jump", "frames 10", "release Jump");
        Assert.True(crumb.transform.position.y > 30, "jumps again");
        // A coin resting on a falling chunk rides it: one Coins line.
        chunk.transform.position = new Vector2(0, 600);
        chunk.rB.velocity = new Vector2(0, -30);
        Object.Instantiate(ObjectPrefabs.Main.pieceOfSilver, new Vector2(0, 640), Quaternion.identity);
        Assert.Single(Printed(() => Frames(120)).Split('\n'), l => l.Contains("Coins"));
        // A dead enemy's coins, spawned inside its body, leave without lifting it.
        Enemy enemy = SpawnAt(384, 160).enemy;
        enemy.takeHit(2, 0, enemy.transform.position, false);
        float y = enemy.transform.position.y;
        Frames(25);
        Assert.InRange(enemy.transform.position.y, y - 10, y + 2);
    }

    [Fact]
    public void ThePlayerWalksOffAFallingChunkAsFarAsOnTheFloor()
    {
        Run("load Level1", "frames 40");
        Calm();
        float x = crumb.transform.position.x;
        Run("axis Horizontal -1", "frames 60");
        float floor = x - crumb.transform.position.x;
        Run("axis Horizontal 0", "frames 60");
        // Friction works on the speed relative to the chunk, not on the fall the two share.
        Chunk chunk = PoolController.SpawnRandom("Chunk", new Vector2(0, 600)).GetComponent<Chunk>();
        chunk.rB.velocity = new Vector2(0, -30);
        place(0, 644, -30);
        Run("frames 5", "axis Horizontal -1", "frames 60");
        Assert.True(-crumb.transform.position.x > floor * 0.9f);
    }

    [Fact]
    public void TheFallingSkyAndSmearCampaignCoinsHitAnEnemyThroughItsBody()
    {
        Frames(1); // Home's Start resets the loop state
        LoopController.Main.falling = true;
        Run("load Level2", "frames 10");
        Calm();
        place(-128, 12);
        Enemy enemy = Object.Instantiate(Levels.EnemyPrefab(), new Vector2(0, 4280), Quaternion.identity);
        Assert.Contains("EnemyHit", Printed(() => Frames(30)));
        Assert.True(enemy.stats.health.min < enemy.stats.health.max);
        // A coin falling on an enemy with SmearCampaign hits it.
        PlayerKnowledge.Main.knowledgeDict[Knowledge.Name.SmearCampaign].quantity = 1;
        enemy = Object.Instantiate(Levels.EnemyPrefab(), new Vector2(-300, 300), Quaternion.identity);
        Object.Instantiate(ObjectPrefabs.Main.pieceOfSilver, new Vector2(-300, 340), Quaternion.identity);
        Frames(30);
        Assert.True(enemy.stats.health.min < enemy.stats.health.max);
    }

    [Fact]
    public void TheBossRoomsCeilingIsNoWayOut()
    {
        Run("load Boss", "frames 10");
        place(-128, 1400, 1500);
        Frames(60);
        Assert.True(Game.Scene == "Boss" && crumb.transform.position.y < 1536);
    }
}
