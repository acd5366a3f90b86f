/*
 * Builds the Loader scene in code. Register binds the scene builder to SceneManager, and on the
 * first call only it also sets up animation events, layer collisions and audio bus routing. When
 * the scene opens, build adds the LoaderArea. Unless a player already exists, it then creates the
 * player, HUD, camera, controllers, spawn pools and prefab holders as kept roots. The order
 * matters: hud needs the PlayerController that player returns, and controllers reads the
 * transition animator that hud stores in a static field. Prefabs spawned later are also built here
 * and handed to the components that use them.
 */
using System;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using PathologicalGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The "Loader" scene: LoaderArea and every object kept across scenes (DoNotDestroy) that the
// scripts reach through Main, with the prefabs those objects spawn. Placeholder art and values.
public static class Loader
{
    /// <summary>
    /// Set by the first Register call. The animation events, collision settings and bus routes
    /// after the guard must be added only once, while the scene builder is bound again on every
    /// call.
    /// </summary>
    static bool registered;
    /// <summary>
    /// Written by hud and read by controllers, so hud must run before controllers inside build.
    /// </summary>
    static Animator transitionAnim;

    public static void Register()
    {
        // Placed before the guard, so every Register call binds the builder again, not just the
        // first.
        SceneManager.RegisterScene("Loader", build);
        if (registered)
            return;
        registered = true;

        // Animation events (Unity keeps them in the animation clips).
        Animator.RegisterEvent("Slicing", 0.2f, "endSlice");
        Animator.RegisterEvent("Slicing", 0.35f, "endSlicing");
        // Wing beats: flap then endFlap, every 0.3 s while "Flying" is on.
        for (int i = 0; i < 8; i++)
        {
            // Eight beats. With i = 0, flap fires at 0.1 s and endFlap at 0.25 s; with i = 7, they
            // fire at 2.2 s and 2.35 s. Each flap ends 0.15 s after it starts, and the next begins
            // 0.15 s later.
            Animator.RegisterEvent("Flying", 0.3f * i + 0.1f, "flap");
            Animator.RegisterEvent("Flying", 0.3f * i + 0.25f, "endFlap");
        }
        // Enemies fly in a loop (their animators' default state): a wing beat and two sprite changes.
        Animator.RegisterLoop("Fly", 0.5f);
        // Both times fall inside the 0.5 s loop, so each pass gives one flap at 0.1 s and two
        // sprite steps, at 0.1 s and 0.35 s.
        Animator.RegisterEvent("Fly", 0.1f, "flap");
        Animator.RegisterEvent("Fly", 0.1f, "setNextAnimSprite");
        Animator.RegisterEvent("Fly", 0.35f, "setNextAnimSprite");
        Animator.RegisterEvent("CrossSpin", 0.5f, "crossSpinDone");
        Animator.RegisterEvent("DiamondBurst", 0.3f, "diamondBurstDone");
        Animator.RegisterEvent("Close", 0.25f, "endClose");
        Animator.RegisterEvent("Die", 0.5f, "die");

        // The layer collision matrix: the teleport ball (Player layer) leaves from inside the player.
        Physics2D.IgnoreLayerCollision(Build.Layer("Player"), Build.Layer("Player"));
        // The player and enemies' solid boxes pass each other; enemies touch the player by their trigger.
        Physics2D.IgnoreLayerCollision(Build.Layer("Player"), Build.Layer("Enemy"));

        // Master Audio's sound groups and their buses (set up in the scene in Unity).
        foreach (string s in new[] { "BossDie", "Bounce", "ChunkCrash", "CoinCollect", "Coins", "EnemyDie", "EnemyHit",
            "EnemyShootWindup", "EnemySpawn", "Explosion", "Flaps", "Jump", "PlayerDie", "PlayerHit", "Poof",
            "RocketExplosion", "Shoot", "SoftThuds", "Transition", "Wind" })
            MasterAudio.RouteGroupToBus(s, "SFX");
        // UI sounds are routed to a bus of their own, separate from the gameplay effects above.
        foreach (string s in new[] { "Error", "Pop", "PurchaseWindow", "SelectWindow", "UseSkill" })
            MasterAudio.RouteGroupToBus(s, "UISFX");
    }

    static void build()
    {
        // Added before the guard, so the scene gets a LoaderArea every time it opens, even when
        // the kept objects already exist.
        Build.Obj("LoaderArea").AddComponent<LoaderArea>();
        // Opening the Loader again (as the editor can) keeps the objects already kept.
        if (Crumb.Main)
            return;

        // The returned controller is passed to hud, which wires it into the cursor, the camera and
        // the ability flash.
        PlayerController pc = player();
        hud(pc);
        controllers();
        pools();
        prefabHolders();
    }

    // ---- helpers ----

    // A root object kept across scene loads.
    static GameObject Keep(string name)
    {
        GameObject go = Build.Obj(name);
        // Every root that build creates goes through here, so each one carries a DoNotDestroy
        // component.
        go.AddComponent<DoNotDestroy>();
        return go;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text t = Build.Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    // A damaging effect's particles: one burst of duration seconds whose particles hit the colliders within
    // radius, sending OnParticleCollision (to its DamageParticle).
    public static void Damaging(ParticleSystem ps, float radius, float duration = 0.25f)
    {
        // main, shape and collision are struct views onto the particle system. Setting fields on
        // these local copies still changes the system itself.
        var main = ps.main;
        main.loop = false;
        main.duration = duration;
        // Particles live 0.5 s, so a particle emitted at the end of the default 0.25 s burst can
        // still hit something until 0.75 s.
        main.startLifetime = 0.5f;
        var shape = ps.shape;
        shape.radius = radius;
        var c = ps.collision;
        c.enabled = true;
        // Without these two settings the object's DamageParticle would receive no collision calls
        // at all.
        c.sendCollisionMessages = true;
    }

    // A prefab with a one-shot particle system on its root; an instantiated one (not pooled) plays on its
    // own and is removed once done.
    static GameObject Effect(string name, bool instantiated = false)
    {
        GameObject go = Build.Prefab(name);
        // Each prefab gets a fresh system. It emits for 0.5 s, and its particles live 0.5 s, so
        // the last ones fade about 1 s after the start.
        var main = go.AddComponent<ParticleSystem>().main;
        main.loop = false;
        main.duration = 0.5f;
        main.startLifetime = 0.5f;
        // Pooled effects (instantiated false) keep the system's own play and stop settings. Only
        // one-off instances are set to start themselves and to destroy their object once the
        // system stops.
        if (instantiated)
        {
            main.playOnAwake = true;
            main.stopAction = ParticleSystemStopAction.Destroy;
        }
        return go;
    }

    static FloatRangeVariable Range(float min, float max)
    {
        // Every call creates a new instance, so no two abilities share a range object.
        FloatRangeVariable v = ScriptableObject.CreateInstance<FloatRangeVariable>();
        v.Value = new FloatRange(min, max);
        return v;
    }

    /// <summary>
    /// Gives every ability the blank sprite, a name and description, and a value range from 0 to
    /// max. range stays 0 unless passed, as for Rocket, Stone, Gun and Burst Gun.
    /// </summary>
    static T Ability<T>(GameObject go, string name, string description, float max, float range = 0) where T : PlayerAbility
    {
        T a = go.AddComponent<T>();
        a.sprite = Build.BlankSprite;
        a.abilityName = name;
        a.abilityDescription = description;
        a.valueRange = Range(0, max);
        a.range = range;
        return a;
    }

    static Transform Point(string name, Transform parent, float x, float y)
    {
        return Build.Obj(name, parent, new Vector2(x, y)).transform;
    }

    // ---- the player ----

    static PlayerController player()
    {
        GameObject c = Keep("Crumb");
        c.tag = "Player";
        c.layer = Build.Layer("Player");
        // Same x and y as the camera rig's start in hud, so the camera begins framed on the
        // player.
        c.transform.position = new Vector2(-128, 16);
        Rigidbody2D rb = Build.Body(c, 80);
        rb.drag = 2;
        BoxCollider2D col = Build.Box(c, 16, 24);

        // The sprite and animator sit on a child: Slicer turns the sprite, and the "Die" trigger's
        // event (AnimationDie.die) must not reach Crumb.die.
        GameObject body = Build.Obj("Body", c.transform);
        SpriteRenderer sr = Build.Sprite(body);
        Animator anim = Build.Anim(body);

        Crumb crumb = c.AddComponent<Crumb>();
        crumb.rB = rb;
        crumb.sR = sr;
        crumb.anim = anim;
        crumb.entityCollider = col;
        // Feet and wall checks sit just inside the collider's edges.
        crumb.feet = Build.List(Point("FootL", c.transform, -6, -11), Point("FootR", c.transform, 6, -11));
        crumb.leftWallChecks = Build.List(Point("WallCheckL1", c.transform, -7, 6), Point("WallCheckL2", c.transform, -7, -6));
        crumb.rightWallChecks = Build.List(Point("WallCheckR1", c.transform, 7, 6), Point("WallCheckR2", c.transform, 7, -6));
        crumb.wallDustPS = Build.PS("WallDust", c.transform);
        crumb.trailPS = Build.PS("Trail", c.transform);
        // The squash effect gets its own child and animator, separate from the body's animator.
        PlayerStretchAndSquash squash = Build.Add<PlayerStretchAndSquash>("Squash", c.transform);
        squash.anim = Build.Anim(squash.gameObject);
        crumb.playerStretchAndSquash = squash;
        crumb.stainer = c.AddComponent<Stainer>();
        crumb.audioListener = c.AddComponent<AudioListener>();
        // Both ends of the extra-jump range start at 0. Status prints the range as min/max.
        crumb.extraJumps = new IntRange(0, 0);
        crumb.extendJumpAmount = new FloatRange(0, 1100);
        // Called last, after the body, renderer, animator, collider, checks, particle systems and
        // ranges are all assigned.
        crumb.Reset();

        PlayerController pc = c.AddComponent<PlayerController>();
        // The rope's value range and reach are both 512.
        pc.ropeController = Ability<PlayerRopeController>(c, "Rope", "Swing from a chunk.", 512, 512);
        // The rope is a kept root of its own rather than a child of Crumb, so moving the player's
        // transform does not move it.
        Rope rope = Keep("Rope").AddComponent<Rope>();
        rope.sR = Build.Sprite(rope.gameObject);
        rope.anim = Build.Anim(rope.gameObject);
        rope.sizeTransform = Build.Obj("Size", rope.transform).transform;
        pc.ropeController.rope = rope;
        pc.airdash = Ability<Airdash>(c, "Dash", "Dash along the aim.", 1, 256);
        // Slicer's events hang on the "Slicing" bool of Crumb's animator, so it sits on that object.
        pc.slicer = Ability<Slicer>(body, "Slice", "Slice through to the cursor.", 256, 256);
        // Slicer gets a 1 by 1 texture as its stamp, and the ground layers from Ju as its layer
        // setting.
        pc.slicer.stamp = new Texture2D(1, 1);
        pc.slicer.groundLayer = Ju.AllGroundLayers();
        pc.rocket = Ability<Rocket>(c, "Rocket", "Hold to charge, release to blast off.", 1);
        // Rocket reuses the body's animator instead of getting its own.
        pc.rocket.anim = anim;
        // Wings beat on their own animator's "Flying" bool.
        GameObject wingsGO = Build.Obj("Wings", c.transform);
        // Wings go on their own child object, which also carries the wings' sprite and animator.
        pc.wings = Ability<Wings>(wingsGO, "Wings", "Flap toward the aim.", 3);
        pc.wings.sR = Build.Sprite(wingsGO);
        pc.wings.anim = Build.Anim(wingsGO);
        pc.stoneToss = Ability<StoneToss>(c, "Stone", "Hold to charge a stone toss.", 1);
        pc.stoneToss.power = 600;
        // The stone is built once here, and the same prefab is used by every toss.
        pc.stoneToss.stonePrefab = stone();
        pc.gun = Ability<Gun>(c, "Gun", "Shoot along the aim.", 1);
        pc.ricochetTeleport = Ability<RicochetTeleport>(c, "Ricochet", "Throw a ball, then go where it is.", 600);
        GameObject ball = Build.Prefab("TeleportBall");
        // Putting the ball on the Player layer is what makes the Player–Player ignore rule in
        // Register apply to it.
        ball.layer = Build.Layer("Player");
        pc.ricochetTeleport.teleportBallPrefab = ball.AddComponent<TeleportBall>();
        pc.ricochetTeleport.teleportBallPrefab.rB = Build.Body(ball, 20);
        // A bouncy material makes it ricochet off walls.
        Build.Circle(ball, 4).sharedMaterial = new PhysicsMaterial2D { bounciness = 0.8f };
        Build.Sprite(ball);
        pc.burstGun = Ability<BurstGun>(c, "Burst Gun", "Hold to charge, release for a burst.", 6);

        // The aim arrow follows the player; its marks show the teleport slot's range.
        PointerArrow arrow = Build.Add<PointerArrow>("PointerArrow", c.transform);
        arrow.rectTransform = arrow.gameObject.AddComponent<RectTransform>();
        arrow.image = arrow.gameObject.AddComponent<RawImage>();
        arrow.tipImage = Build.Add<Image>("Tip", arrow.transform);
        // Three marks, each an Image under the arrow, are added to abilityMark's list in order
        // Mark0, Mark1, Mark2.
        for (int i = 0; i < 3; i++)
            arrow.abilityMark.list.Add(Build.Add<Image>("Mark" + i, arrow.transform));
        pc.pointerArrow = arrow;
        return pc;
    }

    // ---- HUD and menus ----

    static void hud(PlayerController pc)
    {
        // HUD elements are added as children of this one kept root rather than each being made
        // kept.
        Transform t = Keep("HUD").transform;

        // The cursor is a kept root outside the HUD. It uses the pointer arrow's transform as its
        // angle reference, so player must have built the arrow before this runs.
        PlayerCursor cursor = Keep("PlayerCursor").AddComponent<PlayerCursor>();
        cursor.pC = pc;
        cursor.image = cursor.gameObject.AddComponent<Image>();
        cursor.crosshair = Build.Obj("Crosshair", cursor.transform).transform;
        cursor.crosshairAngleReference = pc.pointerArrow.transform;
        cursor.bottomCross = Build.Add<RectTransform>("BottomCross", cursor.transform);
        cursor.pauseCursor = Build.Add<Image>("PauseCursor", t);
        cursor.sensetivity = 20;
        cursor.mouseSensetivityAdjust = 2;

        PlayerStats stats = Build.Add<PlayerStats>("PlayerStats", t);
        // Ten health ticks and ten stamina ticks go into two parallel lists, in order 0 to 9.
        for (int i = 0; i < 10; i++)
        {
            stats.healthTicks.Add(Build.Add<Image>("HealthTick" + i, stats.transform));
            stats.staminaTicks.Add(Build.Add<Image>("StaminaTick" + i, stats.transform));
        }
        stats.grounded = Build.Sprite(Build.Obj("Grounded", stats.transform));
        stats.healthCrossEnd = Build.Obj("HealthCrossEnd", stats.transform).transform;
        stats.staminaCrossEnd = Build.Obj("StaminaCrossEnd", stats.transform).transform;

        Build.Add<SilverGUI>("SilverGUI", t).text = Label("SilverText", t);
        AbilitiesGUI abilities = Build.Add<AbilitiesGUI>("AbilitiesGUI", t);
        abilities.images.Add(Build.Add<Image>("Slot0", abilities.transform));
        ExtraJumpsGUI jumps = Build.Add<ExtraJumpsGUI>("ExtraJumpsGUI", t);
        // Six jump ticks, named JumpTick0 to JumpTick5.
        for (int i = 0; i < 6; i++)
            jumps.jumpTicks.Add(Build.Add<Image>("JumpTick" + i, jumps.transform));
        RocketGUI rocket = Build.Add<RocketGUI>("RocketGUI", t);
        rocket.chargeImage = Build.Add<Image>("Charge", rocket.transform);
        StoneTossGUI stone = Build.Add<StoneTossGUI>("StoneTossGUI", t);
        stone.chargeImage = Build.Add<Image>("Charge", stone.transform);
        BurstGunGUI burst = Build.Add<BurstGunGUI>("BurstGunGUI", t);
        burst.chargeImage = Build.Add<Image>("Charge", burst.transform);

        VersionGUI version = Build.Add<VersionGUI>("VersionGUI", t);
        version.text = Label("VersionText", version.transform);
        version.gameObject.AddComponent<Version>().version = new VersionData { major = 1, minor = 0, revision = 0 };

        Message message = Build.Add<Message>("Message", t);
        message.text = Label("MessageText", message.transform);
        message.back = Build.Add<Image>("Back", message.transform);
        SaveLoadSymbol save = Build.Add<SaveLoadSymbol>("SaveLoadSymbol", t);
        save.image = save.gameObject.AddComponent<Image>();
        save.speed = 2;
        DescriptionController description = Build.Add<DescriptionController>("DescriptionController", t);
        description.animator = Build.Anim(description.gameObject);
        description.title = Label("Title", description.transform);
        description.description = Label("Description", description.transform);
        BlackScreen black = Build.Add<BlackScreen>("BlackScreen", t);
        black.image = black.gameObject.AddComponent<Image>();
        // Parented to the player, not the HUD, so the flash follows Crumb's position.
        PlayerAbilityFlash flash = Build.Add<PlayerAbilityFlash>("PlayerAbilityFlash", pc.transform);
        flash.sR = Build.Sprite(flash.gameObject);

        KnowledgeList list = Build.Add<KnowledgeList>("KnowledgeList", t);
        // One list item per Knowledge.Name value, named after that value. controllers builds the
        // matching Knowledge entries from the same enum, so the items and the entries line up.
        foreach (Knowledge.Name n in Enum.GetValues(typeof(Knowledge.Name)))
        {
            KnowledgeListItem item = Build.Add<KnowledgeListItem>(n.ToString(), list.transform);
            item.knowledgeName = n;
            item.numberText = Label("Number", item.transform);
        }

        ScorePanel score = Build.Add<ScorePanel>("ScorePanel", t);
        score.silverContainer = Build.Obj("Silver", score.transform);
        score.silverText = Label("SilverScore", score.silverContainer.transform);
        score.timeContainer = Build.Obj("Time", score.transform);
        score.timeText = Label("TimeScore", score.timeContainer.transform);
        score.scoreContainer = Build.Obj("Score", score.transform);
        score.scoreText = Label("ScoreText", score.scoreContainer.transform);
        // All three score rows start inactive.
        score.silverContainer.SetActive(false);
        score.timeContainer.SetActive(false);
        score.scoreContainer.SetActive(false);

        // The options menu; its animator's "Close" event calls endClose on this object.
        OptionsGUI options = Build.Add<OptionsGUI>("OptionsGUI", t);
        options.anim = Build.Anim(options.gameObject);
        options.container = Build.Obj("Container", options.transform);
        options.resolutionDropdown = Build.Add<ResolutionDropdownList>("Resolution", options.container.transform);
        options.vSyncToggle = Build.Add<Toggle>("VSync", options.container.transform);
        options.fullScreenToggle = Build.Add<Toggle>("Fullscreen", options.container.transform);
        options.soundSlider = Build.Add<Slider>("Sound", options.container.transform);
        options.musicSlider = Build.Add<Slider>("Music", options.container.transform);
        // Both sliders start at 1, the top of the 0 to 1 range that Game.Click clamps to.
        options.soundSlider.value = options.musicSlider.value = 1;
        // The container starts hidden, so the menu opens closed.
        options.container.SetActive(false);
        Pause pause = Build.Add<Pause>("Pause", t);
        pause.pauseText = Label("PauseText", pause.transform, "Paused");
        // The label's text is set to "Paused", but the label starts disabled.
        pause.pauseText.enabled = false;

        // The area transition's fade (AreaController switches it on for the fade).
        Image transition = Build.Add<Image>("Transition", t);
        // The animator is stored for controllers before its object is deactivated.
        transitionAnim = Build.Anim(transition.gameObject);
        transition.gameObject.SetActive(false);

        // The camera rig: CameraController moves the rig, the shake moves the camera under it.
        GameObject rig = Keep("CameraRig");
        // z -10 places the camera in front of the 2D scene along its view. x and y match the
        // player's start.
        rig.transform.position = new Vector3(-128, 16, -10);
        GameObject camGO = Build.Obj("Main Camera", rig.transform);
        camGO.tag = "MainCamera";
        Camera cam = camGO.AddComponent<Camera>();
        // An orthographic size of 270 is half the view height, so the camera shows 540 world units
        // from top to bottom.
        cam.orthographicSize = 270;
        CameraController cc = rig.AddComponent<CameraController>();
        cc.mainCamera = cam;
        cc.player = pc.transform;
        cc.dampingTime = 0.1f;
        cc.maxX = 448;
        cc.minMaxY = new FloatRange(0, 4096);
        cc.cursorOffset = 64;
        cc.velocityOffset = 0.1f;
        cc.directionOffset = 16;
        cc.fallingOffset = 32;
        cc.damageScreen = Build.Obj("DamageScreen", rig.transform);
        cc.damageScreen.SetActive(false);
        cc.shakeTransform = camGO.transform;
        cc.audio = rig.AddComponent<CameraAudio>();
        cc.audio.audioListener = rig.AddComponent<AudioListener>();
    }

    // ---- the controllers ----

    static void controllers()
    {
        AreaController area = Keep("AreaController").AddComponent<AreaController>();
        area.transitionAnim = transitionAnim;
        // Trace: Loader and Home both get prev Home and difficulty 0, and Loader's next is Home.
        // Level1 (i = 2) gets next Level2, prev Home and difficulty 1. Boss (i = 6) gets next
        // Home, prev Level4 and difficulty 5. Game.Scenes also has Between, which is not in this
        // table.
        string[] names = { "Loader", "Home", "Level1", "Level2", "Level3", "Level4", "Boss" };
        for (int i = 0; i < names.Length; i++)
            area.areas.Add(new AreaController.Area
            {
                areaName = names[i],
                // Loader leads to Home; falling from Level1 lands at Home; the Boss is the top.
                nextAreaName = i + 1 < names.Length ? names[i + 1] : "Home",
                prevAreaName = i > 1 ? names[i - 1] : "Home",
                difficulty = Mathf.Max(0, i - 1),
            });
        // The run starts on the Loader entry. Game.Command's load command later points this at the
        // scene it opens.
        area.currentArea = area.areas[0];

        Keep("LoopController").AddComponent<LoopController>();
        Keep("DifficultyController").AddComponent<DifficultyController>();
        Keep("TimeController").AddComponent<TimeController>();

        PlayerKnowledge pk = Keep("PlayerKnowledge").AddComponent<PlayerKnowledge>();
        // Non-heart entries cost 2 plus their enum value mod 3: values 0, 1, 2 and 3 cost 2, 3, 4
        // and 2 silver, capped at 3 each. HeartPiece costs 1, capped at 99. Both text fields
        // simply use the enum name.
        foreach (Knowledge.Name n in Enum.GetValues(typeof(Knowledge.Name)))
        {
            // HeartPiece is the fallback offer, so it never runs out.
            bool heart = n == Knowledge.Name.HeartPiece;
            pk.knowledge.Add(new Knowledge
            {
                name = n,
                sprite = Build.BlankSprite,
                maxCount = heart ? 99 : 3,
                silverCost = heart ? 1 : 2 + (int)n % 3,
                knowledgeName = n.ToString(),
                knowledgeDescription = n.ToString(),
            });
        }
        Keep("AreaKnowledge").AddComponent<AreaKnowledge>();
        Keep("PlayerSilver").AddComponent<PlayerSilver>();
        Keep("TotalSilver").AddComponent<TotalSilver>();

        Keep("Options").AddComponent<Options>();
        Keep("SaveController").AddComponent<SaveController>();
        // Master Audio starts silent in the scene; SoundController fades it in.
        MasterAudio.MasterVolumeLevel = MasterAudio.PlaylistMasterVolume = 0;
        Keep("SoundController").AddComponent<SoundController>();
        Keep("SteamManager").AddComponent<SteamManager>();
        Keep("SteamStatsAndAchievements").AddComponent<SteamStatsAndAchievements>();
        Keep("SteamLeaderboards").AddComponent<SteamLeaderboards>();
    }

    // ---- pools ----

    static void pools()
    {
        // All pools hang under this kept controller and are also listed in its pools field.
        PoolController controller = Keep("PoolController").AddComponent<PoolController>();
        // Creates one SpawnPool child named after the pool and enters each prefab under its
        // GameObject name.
        void pool(string name, params GameObject[] prefabs)
        {
            SpawnPool p = Build.Add<SpawnPool>(name, controller.transform);
            p.poolName = name;
            foreach (GameObject g in prefabs)
                p.prefabs[g.name] = g.transform;
            controller.pools.Add(p);
        }
        // The chunk prefabs come from Levels; only their GameObjects are handed to the pools.
        pool("Chunk", Levels.ChunkPrefab().gameObject);
        pool("FastChunk", Levels.FastChunkPrefab().gameObject);
        GameObject stain = Build.Prefab("Stain");
        Build.Sprite(stain);
        pool("Stain", stain);
        foreach (string n in new[] { "Dust", "JumpDust", "Poof", "BlackPoof", "SmallSpark" })
            pool(n, Effect(n));

        // Explosions push and hurt what is near.
        GameObject explosion = Effect("Explosion");
        ExplosionForce force = explosion.AddComponent<ExplosionForce>();
        force.pS = explosion.GetComponent<ParticleSystem>();
        force.radius = 96;
        force.power = new FloatRange(300, 600);
        // One bit per layer, so only colliders on the Player, Enemy or Chunk layers are affected.
        force.layers = (1 << Build.Layer("Player")) | (1 << Build.Layer("Enemy")) | (1 << Build.Layer("Chunk"));
        force.distanceFalloff = true;
        explosion.AddComponent<DamageParticle>().canHurtEnemies = true;
        // ExplosionForce sizes the shape to half its radius.
        Damaging(force.pS, 48);
        pool("Explosion", explosion);
        GameObject effects = Effect("ExplosionEffects");
        effects.AddComponent<DamageParticle>().canHurtEnemies = true;
        // Uses the same 48 radius and the same enemy damage as Explosion, but has no
        // ExplosionForce, so it hurts without pushing.
        Damaging(effects.GetComponent<ParticleSystem>(), 48);
        pool("ExplosionEffects", effects);
        GameObject start = Build.Prefab("ExplosionStart");
        ExplosionStart es = start.AddComponent<ExplosionStart>();
        es.pS = Build.PS("Flash", start.transform);
        // The flash child gets its own particle system, and the delay is drawn from 0.5 to 1.5.
        es.delayRange = new FloatRange(0.5f, 1.5f);
        pool("ExplosionStart", start);
    }

    // The player's stone: an unpooled chunk owned by the player.
    static Chunk stone()
    {
        GameObject g = Build.Prefab("Stone");
        g.layer = Build.Layer("Chunk");
        g.tag = "Chunk";
        Build.Sprite(g);
        Chunk ch = g.AddComponent<Chunk>();
        ch.rB = Build.Body(g);
        // One 16 by 16 box serves as both the chunk collider and the enemy hit collider. A radius
        // of 8 is half the box's side.
        ch.chunkCollider = ch.enemyHitCollider = Build.Box(g, 16, 16);
        ch.stainable = g.AddComponent<Stainable>();
        ch.radius = 8;
        // The stone is handed straight to StoneToss as a prefab rather than entered in any pool
        // above.
        ch.pooled = false;
        ch.playerOwned = true;
        // Above the toss power, so the cap does not cut the throw.
        ch.maxMagnitude = 600;
        return ch;
    }

    // ---- prefab holders ----

    static void prefabHolders()
    {
        // Each holder is a kept root carrying prefabs or values that other components read later.
        Keep("GUIPrefabs").AddComponent<GUIPrefabs>().blank = Build.BlankSprite;
        ColorPrefabs colors = Keep("ColorPrefabs").AddComponent<ColorPrefabs>();
        colors.goodWallSide = Color.white;
        colors.badWallSide = Color.red;

        EffectPrefabs e = Keep("EffectPrefabs").AddComponent<EffectPrefabs>();
        // Every effect here is built with instantiated true, so each copy plays as soon as it
        // spawns and destroys its object when done. dirtPoofs is a list that holds just one
        // effect.
        e.airDustParticle = Effect("AirDust", true);
        e.dirtPoofs.Add(Effect("DirtPoof", true));
        e.healthUpGUIPS = Effect("HealthUp", true);
        e.staminaUpGUIPS = Effect("StaminaUp", true);
        e.hitSplatter2 = Effect("HitSplatter", true);
        e.playerDeathSplatter = Effect("PlayerDeathSplatter", true);
        e.rocketBlast = Effect("RocketBlast", true);
        e.sparkle = Effect("Sparkle", true);

        Keep("HazardPrefabs").AddComponent<HazardPrefabs>().thorns = Levels.Thorns();

        ObjectPrefabs o = Keep("ObjectPrefabs").AddComponent<ObjectPrefabs>();
        o.abilityWindows = Levels.AbilityWindows();
        o.potentialSafeZoneObjects = Levels.SafeZoneObjects();
        // The glass is built by Levels.Window; only its trigger is added here.
        o.knowledgeGlass = Levels.Window<KnowledgeObject>("KnowledgeGlass", 0);
        // The touch trigger stays off: offers are bought with "Interact".
        o.knowledgeGlass.trigger = Build.Circle(o.knowledgeGlass.gameObject, 16, true);
        o.knowledgeGlass.trigger.enabled = false;

        GameObject coin = Build.Prefab("PieceOfSilver");
        PieceOfSilver p = coin.AddComponent<PieceOfSilver>();
        p.sR = Build.Sprite(coin);
        p.anim = Build.Anim(coin);
        p.rB = Build.Body(coin, 40);
        // The coin gets a small 4 by 4 solid box, and a separate radius-8 trigger circle stored as
        // coinCollider.
        Build.Box(coin, 4, 4);
        p.coinCollider = Build.Circle(coin, 8, true);
        p.duration = 10;
        o.pieceOfSilver = p;

        GameObject shot = Build.Prefab("Projectile");
        Build.Sprite(shot);
        // The projectile prefab gets only a sprite and the Projectile component; no body or
        // collider is added here.
        o.projectile = shot.AddComponent<Projectile>();
    }
}
