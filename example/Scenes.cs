// The engine's scene part: builds each level from the game's real classes, with the inspector values
// they read, as Unity would load it from a scene file. Art is blank: plain materials, textures and clips
// with lengths and the events the scripts answer. The example and the tests both build scenes here.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Height above Mar's centre, which is the origin, at which the layout sits: coins at r + 2,
    /// the spawner's box, its lanes and the coast boxes at r, and the bird's lanes from r - 2 to r
    /// + 8.
    /// </summary>
    public const float SeaRadius = 50;

    // Builds the named level; false when there is no scene for it here.
    public static bool Build(string level)
    {
        // Each case builds the level's objects, which get Awake and Start on the next Engine.Step;
        // true tells the caller that a level was built, and an unknown name builds nothing and
        // gives false.
        switch (level)
        {
            case "Intro":
                var intro = Add<PlayIntroSound>(Obj("Intro"));
                intro.MyVideoTexture = new MovieTexture { name = "intro video", duration = 2 };
                intro.skinrest = new GUISkin();
                Sound(intro.gameObject, 2);
                return true;
            case "AppStoreIntro":
                var store = Add<AppStoreIntro>(Obj("Intro"));
                store.MyVideoTexture = new MovieTexture { name = "intro video", duration = 2 };
                store.lite = true;
                Sound(store.gameObject, 2);
                return true;
            case "Options":
                var options = Add<GUISettingss>(Obj("Options"));
                // One GUISkin fills all four slots.
                options.skintop = options.skinmiddle = options.skinbottom = options.skinrest = new GUISkin();
                return true;
            case "About":
                Add<GUIAbout>(Obj("About"));
                return true;
            case "Game":
                // BuildGame only queues its prefab roots. After the whole level exists, each root
                // and its children are taken out of Engine's object list, so they get no Awake,
                // Start or Update and serve only as sources for Instantiate. The list is static,
                // so clearing it keeps a later Game build from handling this build's roots again.
                BuildGame();
                prefabs.ForEach(p => Engine.Prefab(p));
                prefabs.Clear();
                return true;
            default:
                return false;
        }
    }

    static void BuildGame()
    {
        float r = SeaRadius;

        // the camera with its sounds and the song
        var camera = Obj("Main Camera", null, "MainCamera", new Vector3(0, r + 10, 20));
        Add<Camera>(camera);
        Sound(camera, 60);
        var splash = Sound(Obj("SharkWaterSplash", camera.transform), 1);
        var waterRun = Sound(Obj("WaterRun", camera.transform), 1);
        var wind = Sound(Obj("WindLoop", camera.transform), 10);
        var songVoice = Obj("SongVoice", camera.transform);
        Add<SongVoiceBehaviour>(songVoice);
        Sound(songVoice, 60);
        // Three events spread over the 60 s clip: StartSongs at 0, RandomVoice at 30 and EndSong
        // at 60, each sent to SongVoice's components as the clip passes them.
        Clips(songVoice, ("Song", 60, new[] { "StartSongs", "RandomVoice", "EndSong" }));

        // the sea and what turns with it
        var sea = Obj("Mar", null, "COG");
        Renderers(sea, 1);
        var seaBehaviour = Add<SeaBehaviour>(sea);
        seaBehaviour.xRotation = 20;
        seaBehaviour.distanceRate = 1;
        // Both arrays hold 11 entries; the last distance, 1000, lies far past the others.
        seaBehaviour.checkPointsDistances = new float[] { 10, 12, 15, 19, 24, 30, 37, 45, 54, 64, 1000 };
        seaBehaviour.currentSpeed = new float[] { 20, 22, 24, 26, 28, 30, 32, 34, 36, 38, 40 };
        seaBehaviour.speedChangeSound = Sound(Obj("SpeedChange", sea.transform), 1);
        var respawners = Obj("Respawners", sea.transform);
        var coins = Add<CoinRotation>(Obj("Coins", sea.transform));
        // Three holders under Coins at x = i * 6 - 6, that is -6, 0 and 6, and y = r + 2 = 52,
        // each with one Coin; the array holds the Coin transforms, not the holders.
        coins.coins = Enumerable.Range(0, 3).Select(i => Obj("Coin", Obj("Coin Holder", coins.transform, null, new Vector3(i * 6 - 6, r + 2, 0)).transform).transform).ToArray();
        var sand = Obj("Sand", sea.transform);
        Renderers(sand, 1);

        var animals = Obj("AnimalsCOG");
        Add<AnimalsCOG>(animals).xRotation = 20;

        // the bird
        var positions = Obj("Rusty Positions");
        var lanes = new Transform[9];
        // A 3 by 3 grid: i % 3 picks the column, x = -6, 0 or 6, and i / 3 picks the row, y = 58,
        // 53 or 48. Position 4, for example, is at (0, 53, 0). The columns match the spawner's
        // lanes and the coins.
        for (int i = 0; i < 9; i++) lanes[i] = Obj("Position " + i, positions.transform, null, new Vector3(i % 3 * 6 - 6, r + 8 - i / 3 * 5, 0)).transform;
        var rusty = Obj("Rusty", null, "Rusty");
        var pc = Add<PlayerController>(rusty);
        // Rusty Hit sends RustyHitRewind at 0 s and OnMoveEnd at 1.5 s to Rusty's components.
        Clips(rusty, ("Rusty Hit", 1.5f, new[] { "RustyHitRewind", "OnMoveEnd" }));
        pc.rustyPositions = lanes;
        pc.electricSound = Sound(Obj("ElectricSound", rusty.transform), 1);
        pc.coinSound = Sound(Obj("CoinSound", rusty.transform), 1);
        var model = Obj("PELICANO", rusty.transform);
        pc.rustyAnimation = model.transform;
        // The model's second material starts fully transparent.
        Renderers(model, 2).materials[1].color = new Color(1, 1, 1, 0);
        // Clips spreads these events. Electric Shock sends ElectricShock at 0 s, ElectrickShockEnd
        // at 1 s and ElectrickShockEndSound at 2 s, and each single-event clip sends its one event
        // at its end.
        Clips(model, ("PELICANO Gliding", 2, new[] { "StarFlapping", "EndFlapping" }), ("PELICANO Swimming", 2, new string[0]),
            ("PELICANO Electric Shock", 2, new[] { "ElectricShock", "ElectrickShockEnd", "ElectrickShockEndSound" }),
            ("PELICANO Bombed", 2, new[] { "BurnEnd" }), ("PELICANO Hit", 1, new[] { "Invencibility", "OnAnimationFinish" }),
            ("PELICANO Shark Attack", 2, new[] { "Dead" }), ("PELICANO Eated by Shark (gore)", 2, new string[0]),
            ("PELICANO Octopus Escape Bottom", 2, new[] { "StartWave" }), ("PELICANO Shark Attack Reinicio (light)", 2, new[] { "Resume" }));
        var finisher = Add<RustyAnimationFinisher>(model);
        finisher.hittedColor = new Color(1, 0.4f, 0.4f);
        finisher.flappingAudio = Sound(Obj("Flapping", rusty.transform), 1);
        // Two shock objects under the model, each given a ParticleEmitter on the next line.
        finisher.shocks = new[] { Obj("Shock A", model.transform), Obj("Shock B", model.transform) };
        foreach (var shock in finisher.shocks) Add<ParticleEmitter>(shock);
        finisher.sea = sea.transform;
        // Neck and Wing each get a CharacterJoint and a Rigidbody.
        foreach (var joint in new[] { "Neck", "Wing" })
        {
            var bone = Obj(joint, model.transform);
            Add<CharacterJoint>(bone);
            Add<Rigidbody>(bone);
        }
        var angel = Obj("Rusty Angel", rusty.transform);
        Add<AngelBehaviour>(angel);
        Clips(angel, ("Angel", 2, new[] { "AngelEnabled" }));
        pc.rustyAngel = angel;

        // the HUD: children hidden until the instructions go
        var hud = Obj("HUD", null, "HUD");
        var hudBehaviour = Add<HUDBehaviour>(hud);
        // Oxygen Decreasing has no events; Air Refill sends AirReplenish at 0 s and ScoreBack at 1
        // s.
        Clips(hud, ("Oxygen Decreasing", 15, new string[0]), ("Air Refill", 1, new[] { "AirReplenish", "ScoreBack" }));
        hudBehaviour.HUDContainer = Obj("Energy Container", hud.transform).transform;
        hudBehaviour.energyBar = Obj("Energy Bar", hud.transform).transform;
        // The energy bar starts at half its width in x.
        hudBehaviour.energyBar.localScale = new Vector3(0.5f, 1, 1);
        hudBehaviour.airBar = Obj("Air Bar", hud.transform).transform;
        hudBehaviour.backGroundAir = Obj("Air Background", hud.transform).transform;
        hudBehaviour.score = Obj("Score", hud.transform).transform;
        hudBehaviour.scoreFrom = Obj("Score From", hud.transform).transform;
        hudBehaviour.scoreTo = Obj("Score To", hud.transform).transform;
        hudBehaviour.HUDTop = Obj("HUD Top", hud.transform).transform;
        // Only these four get a renderer; Energy Bar, Score From, Score To and HUD Top have none.
        foreach (var bar in new[] { hudBehaviour.HUDContainer, hudBehaviour.airBar, hudBehaviour.backGroundAir, hudBehaviour.score }) Renderers(bar.gameObject, 1);
        hudBehaviour.airColor = new Color(0.2f, 0.6f, 1);
        hudBehaviour.drownColor = new Color(1, 0, 0);
        hudBehaviour.scoreTextures = new[] { new Texture { name = "score 0" }, new Texture { name = "score 1" } };
        Add<Instructions>(Obj("Instructions")).instructions = new Texture2D { name = "instructions" };
        pc.HUD = hudBehaviour;

        // the spawner: a trigger on top of the sea, the coast point at the centre and three lanes
        var spawnerObject = Obj("Spawner", null, "Spawner");
        // The trigger box is centred at (0, 50, 0) around the spawner, which sits at the origin,
        // and measures 30 by 6 by 2 in x, y and z.
        Box(spawnerObject, new Vector3(0, r, 0), new Vector3(30, 6, 2), true);
        Obj("Coast Point", spawnerObject.transform);
        // Lanes at x = -6, 0 and 6 and y = r, in the same columns as the bird's positions and the
        // coins.
        for (int i = 0; i < 3; i++) Obj("Lane " + i, spawnerObject.transform, null, new Vector3(i * 6 - 6, r, 0));
        var spawner = Add<SpawnerBehaviour>(spawnerObject);
        spawner.sea = sea;
        spawner.animalCOG = animals.transform;
        spawner.respawnerParent = respawners.transform;
        spawner.wantedFishAmount = 3;
        // The respawner is a prefab tagged Respawn, with a unit box at height r.
        var respawner = Prefab("Respawner", "Respawn");
        Add<Respawner>(respawner);
        Box(respawner, new Vector3(0, r, 0), new Vector3(1, 1, 1));
        spawner.respawner = respawner;
        // Fish makes each of the four fish prefabs, a root and a Fish child, both tagged Fish_1.
        spawner.fishes = new[] { "Green Fish", "Yellow Fish", "Red Fish", "Puffer Fish" }.Select(n => Fish(n)).ToArray();
        // Coast A gets 12 boxes and Coast B 14.
        spawner.coasts = new[] { Coast("Coast A", 12), Coast("Coast B", 14) };

        var algae = Prefab("Algae");
        Clips(Obj("Algas", algae.transform, null, new Vector3(0, r, 0)), ("Sway 1", 3, new string[0]), ("Sway 2", 4, new string[0]));
        // GetChild(0) is Algas, the prefab's only child, so the Rand and the unit box go on the
        // swaying model and not on the root.
        Add<Rand>(algae.transform.GetChild(0).gameObject);
        Box(algae.transform.GetChild(0).gameObject, Vector3.zero, Vector3.one);
        spawner.algae = algae;
        var starfishes = Prefab("Starfishes");
        // One Starfish child, tagged Starfish, at (0, r, 1), with a Rand.
        Add<Rand>(Obj("Starfish", starfishes.transform, "Starfish", new Vector3(0, r, 1)));
        spawner.starfishes = starfishes;
        var crab = Prefab("Crab");
        // CRAB sits under Crab Parent, which sits under the Crab root; the Rand goes on Crab
        // Parent, and the HazzardBehaviour with the two walk clips goes on CRAB.
        var crabBody = Obj("CRAB", Obj("Crab Parent", crab.transform).transform, null, new Vector3(0, r, 0));
        Add<Rand>(crabBody.transform.parent.gameObject);
        var crabHazard = Add<HazzardBehaviour>(crabBody);
        crabHazard.animClips = Clips(crabBody, ("Crab Walk 1", 2, new string[0]), ("Crab Walk 2", 2, new string[0]));
        spawner.crab = crab;

        // Each of the seven pieces lists all seven, itself included, as viable next pieces, and
        // the spawner starts from the fish school.
        var pieces = new[] { School(), Rock(), Shark(), Whale(), Octopus(), Boat(), Island() };
        foreach (var piece in pieces) piece.GetComponent<PieceInfo>().viableNextPiece = pieces;
        spawner.currentPiece = pieces[0];

        // behind the bird, a quarter turn on: pieces that reach it go
        var destroyer = Obj("Pieces Destroyer");
        Add<PiecesDestroyer>(destroyer);
        // The trigger is centred at (0, 0, -50), one sea radius from the centre along -z, and
        // measures 60 by 6 by 4.
        Box(destroyer, new Vector3(0, 0, -r), new Vector3(60, 6, 4), true);

        var gameInfo = Obj("GameInfo", null, "GameInfo");
        var info = Add<GameInfo>(gameInfo);
        info.guiFont = new GUIStyle();
        info.gameOverGS = new GUIStyle();
        info.sea = sea;
        // Nutrition sends its one event, NutritionFacts, at its end, 1 s in.
        Clips(gameInfo, ("Nutrition", 1, new[] { "NutritionFacts" }));
        // TrialControl shares GameInfo's object, whose AudioSource is added on the next line.
        Add<TrialControl>(gameInfo).koin = new AudioClip { name = "koin" };
        Sound(gameInfo, 1);

        // the sky and the day cycle
        Add<CloudsToy>(Obj("Cloud", null, "Cloud"));
        var clouds = Obj("Nubes");
        Renderers(clouds, 3);
        Add<ToxicOffset>(clouds).offsetIncrements = 0.001f;
        var day = Add<DayCycle>(Obj("Day Cycle"));
        day.cycleRate = 3;
        day.duration = 2;
        day.moonTime = 2;
        day.sky = Obj("Sky");
        Renderers(day.sky, 3);
        day.sea = sea;
        day.sparks = Obj("Sparks").transform;
        day.horizonWalls = Obj("Horizon Walls").transform;
        // Two sparks and two walls; each wall's MaterialAlpha is 200, not its default 255.
        for (int i = 0; i < 2; i++)
        {
            Renderers(Obj("Spark " + i, day.sparks), 1);
            var wall = Obj("Wall " + i, day.horizonWalls);
            Renderers(wall, 2);
            Add<MaterialAlpha>(wall).alpha = 200;
        }
        day.moon = Obj("Moon").transform;
        day.seaSand = sand.transform;
        day.mainLight = Add<Light>(Obj("Main Light"));
        day.secondaryLight = Add<Light>(Obj("Secondary Light"));
        day.nightSporlight = Add<Light>(Obj("Night Spotlight"));
        // The only night material in this scene.
        day.nightMaterials = new[] { new Material { name = "rusty" } };
        day.sparksColor = new Color(1, 1, 1, 0.8f);
        day.mourningCloudColor = day.mourningSecondaryCloudColor = day.mourningMainCloudColor = new Color(1, 1, 1);
        day.afternoonCloudColor = day.afternoonSecondaryCloudColor = new Color(1, 0.7f, 0.5f);
        day.nightCloudColor = day.nightSecondaryCloudColor = day.nightMainCloudColor = new Color(0.2f, 0.2f, 0.4f);
        day.mourningMainLightColor = new Color(1, 1, 0.9f);
        day.afternoonMainLightColor = new Color(1, 0.6f, 0.3f);
        day.nightMainLightColor = new Color(0.3f, 0.3f, 0.6f);
        day.mourningLightAngle = new Vector3(50, 30, 0);
        day.afternoonLightAngle = new Vector3(10, 30, 0);
        day.nightLightAngle = new Vector3(40, 210, 0);
        day.mourningAmbientColor = new Color(0.5f, 0.5f, 0.5f);
        day.mourningAmbientColorFastRender = new Color(0.7f, 0.7f, 0.7f);
        day.nightAmbientColor = new Color(0.1f, 0.1f, 0.2f);
        day.mourningFogColor = new Color(0.6f, 0.8f, 1);
        day.nightFogColor = new Color(0, 0, 0.1f);
        day.mourningSeaColor = new Color(0, 0.5f, 0.8f);
        day.nightSeaColor = new Color(0, 0.1f, 0.3f);
        day.mourningSandColor = new Color(0.9f, 0.8f, 0.6f);
        day.nightSandColor = new Color(0.3f, 0.3f, 0.3f);
        day.rustyDayColor = new Color(1, 1, 1);
        day.nightMaterialsColor = new Color(0.4f, 0.4f, 0.6f);

        // effects
        var underwater = Add<UnderwaterCamera>(camera);
        underwater.windLoopAS = wind;
        underwater.waterSplash = splash;
        // Six sources: the wind, the bird's electric, coin and flapping sounds, the splash and the
        // water run.
        underwater.audioSourcesControl = new[] { wind, pc.electricSound, pc.coinSound, finisher.flappingAudio, splash, waterRun };
        underwater.HUD = hudBehaviour;
        var bubbles = Obj("Bubbles");
        Add<BubblesControl>(bubbles);
        // Three particles at y = 1, 2.5 and 4, each with energy 1.
        Add<ParticleEmitter>(bubbles).particles = new[] { 1f, 2.5f, 4f }.Select(y => new Particle { position = new Vector3(0, y, 0), energy = 1 }).ToArray();
        var gas = Obj("Toxic Gas");
        // Five colour entries, as many as a new colorAnimation array holds.
        Add<ParticleAnimator>(gas).colorAnimation = Enumerable.Repeat(new Color(0.4f, 1, 0.2f, 0.8f), 5).ToArray();
        Add<ToxicGasAlpha>(gas);
        Add<AlphaChanger>(gas);
        var waste = Obj("TOXIC WASTE");
        Renderers(waste, 1);
        Add<ToxicOffset>(waste).offsetIncrements = 0.002f;
        var waves = Obj("Underwater Waves");
        Renderers(waves, 1);
        Add<UnderwaterWaves>(waves);
        Add<RenderQueue>(waves);
        Add<CustomGravity>(Obj("Gravity"));
        var others = Obj("Others");
        Clips(others, ("Idle 1", 2, new string[0]));
        Add<OthersTrigger>(others);
    }

    // a fish school: the piece's root, with a fish in it and a web to go with it half the time
    static GameObject School()
    {
        // The school is a fish prefab like the others. PieceInfo on its root points at a separate
        // Fish Web prefab that has a 4 by 2 by 1 box.
        var school = Fish("Fish School");
        var web = Prefab("Fish Web");
        Box(web, Vector3.zero, new Vector3(4, 2, 1));
        Add<PieceInfo>(school).fishWeb = web;
        return school;
    }

    static GameObject Fish(string name)
    {
        // Root and child both carry Fish_1, the tag Program counts among the sea's children.
        var fish = Prefab(name, "Fish_1");
        var body = Obj("Fish", fish.transform, "Fish_1");
        Box(body, Vector3.zero, new Vector3(1, 1, 1));
        Clips(body, ("Swim 1", 1, new string[0]), ("Swim 2", 1.5f, new string[0]));
        Add<Rand>(body);
        var swim = Add<AnimalsBehaviour>(body);
        // The swimming body circles about its own prefab root.
        swim.aroundPoint = fish.transform;
        return fish;
    }

    static GameObject Rock()
    {
        var rock = Prefab("Rock", "Hazard");
        Box(rock, Vector3.zero, new Vector3(3, 3, 3));
        // Finish is a child 6 along z with a wide 20 by 3 by 1 box.
        Box(Obj("Finish", rock.transform, "Finish", new Vector3(0, 0, 6)), Vector3.zero, new Vector3(20, 3, 1));
        Add<PieceInfo>(rock);
        return rock;
    }

    // a hazard with its model under two holders, as HazzardBehaviour moves and detaches its grandparent
    static HazzardBehaviour Hazard(string piece, string tag, string model, params (string, float, string[])[] clips)
    {
        var root = Prefab(piece, tag);
        Add<PieceInfo>(root);
        Box(root, Vector3.zero, new Vector3(2, 2, 2));
        // The model hangs two levels down: root, then piece + " Holder", then the body. hazardRoot
        // is the holder, and the callers climb parent.parent to get back to the root.
        var body = Obj(model, Obj(piece + " Holder", root.transform).transform);
        var hazard = Add<HazzardBehaviour>(body);
        // The same clip array fills both fields.
        hazard.animClips = hazard.animLigthClips = Clips(body, clips);
        hazard.particleRot = root.transform;
        hazard.hazardRoot = body.transform.parent;
        // Each hazard gets its own pair of splash prefabs, which also leave the scene once the
        // build ends.
        hazard.waterSplashParticleUp = Prefab("Splash Up");
        hazard.waterSplashParticleDown = Prefab("Splash Down");
        return hazard;
    }

    static GameObject Shark()
    {
        var shark = Hazard("Shark", "Shark", "SHARK", ("SHARK Attack", 2, new[] { "JawTriggerEnabler", "BoingEnabler", "WaterSplashUp", "WaterSplashDown", "WaterSplashSound", "AnimTrigger", "RandomAnim" }),
            ("SHARK Attack Bottom", 2, new[] { "BottomDeadEnd" }), ("SHARK Attack Middle", 2, new[] { "MiddleDeadEnd" }), ("SHARK Attack High", 2, new[] { "HighDeadEnd" }),
            ("SHARK Attack Bottom Idle (gore)", 2, new string[0]), ("SHARK Attack Middle Idle (gore)", 2, new string[0]), ("SHARK Attack High Idle (gore)", 2, new string[0]));
        // Part makes the chain of named children under SHARK. The box starts disabled, so
        // Physics.World leaves it out until it is enabled.
        Box(Part(shark.transform, "SHARK (Root)/Cabeza/Mandibula A"), Vector3.zero, Vector3.one).enabled = false;
        Box(Part(shark.transform, "SHARK (Root)/Cabeza/Nariz"), Vector3.zero, Vector3.one).enabled = false;
        return shark.transform.parent.parent.gameObject;
    }

    static GameObject Whale()
    {
        var whale = Hazard("Whale", "Whale", "Ballena", ("Whale Jump", 3, new[] { "WhaleTailEnabler", "WhaleNoseEnabler", "WhaleWaterEnabler", "WhaleWaterRunEnd" }));
        foreach (var part in new[] { "Root (Ballena)/Spine 1/Spine 2/Spine 3/Cola Der 1/Cola Der 2", "Root (Ballena)/Cabeza/Nariz", "Root (Ballena)/Cabeza/Agua 1" })
            Box(Part(whale.transform, part), Vector3.zero, Vector3.one).enabled = false;
        // An inactive object makes its whole subtree inactive, so VerticalSplash and its
        // components get no messages until it is set active.
        Part(whale.transform, "Root (Ballena)/Cabeza/VerticalSplash").SetActive(false);
        return whale.transform.parent.parent.gameObject;
    }

    static GameObject Octopus()
    {
        var octopus = Hazard("Octopus", "Octopus", "Pulpo", ("Octopus Attack", 2, new[] { "OctopusEneabler" }));
        Box(Part(octopus.transform, "Octopus (Root)"), Vector3.zero, Vector3.one).enabled = false;
        return octopus.transform.parent.parent.gameObject;
    }

    static GameObject Boat()
    {
        var boat = Prefab("BOAT", "Boat");
        Add<PieceInfo>(boat);
        var hazard = Add<HazzardBehaviour>(boat);
        // Each sail clip sends BoatStart once, at its end: after 2 s for Sail 1 and after 3 s for
        // Sail 2.
        hazard.animClips = Clips(boat, ("Boat Sail 1", 2, new[] { "BoatStart" }), ("Boat Sail 2", 3, new[] { "BoatStart" }));
        // Two points, 8 to each side of the boat.
        hazard.boatPositions = new[] { Obj("Boat Left", boat.transform, null, new Vector3(-8, 0, 0)).transform, Obj("Boat Right", boat.transform, null, new Vector3(8, 0, 0)).transform };
        Sound(boat, 2);
        return boat;
    }

    static GameObject Island()
    {
        var island = Prefab("Island", "Island");
        Add<PieceInfo>(island);
        return island;
    }

    // a coast: pieces tagged coast, on both sides of the sea, that CoastSpawner fans out along it
    static GameObject Coast(string name, int count)
    {
        var coast = Prefab(name);
        Add<LonelyParent>(coast);
        // Even indexes go to x = -15 and odd ones to x = 15, so Coast A's 12 boxes split six and
        // six and Coast B's 14 seven and seven; every box is tagged coast.
        for (int i = 0; i < count; i++) Box(Obj(name + " " + i, coast.transform, "coast"), new Vector3(i % 2 == 0 ? -15 : 15, SeaRadius, 0), new Vector3(8, 4, 3));
        return coast;
    }

    /// <summary>
    /// The parent is set before the position. The parent setter keeps the world position, so
    /// setting localPosition afterwards makes the given value local to the parent. A null tag
    /// leaves the default, Untagged.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, string tag = null, Vector3 localPosition = default)
    {
        var go = new GameObject(name);
        if (tag != null) go.tag = tag;
        go.transform.parent = parent;
        go.transform.localPosition = localPosition;
        return go;
    }

    /// <summary>
    /// Static, so it outlives a build; Build empties it after each Game level.
    /// </summary>
    static readonly List<GameObject> prefabs = new List<GameObject>();

    // a prefab's root: taken out of the scene with its children once the level is built
    static GameObject Prefab(string name, string tag = null)
    {
        // Only the root is queued; Engine.Prefab takes its children out along with it.
        var prefab = Obj(name, null, tag);
        prefabs.Add(prefab);
        return prefab;
    }

    // a path of children, made as needed, as the scripts find them by name
    static GameObject Part(Transform from, string path)
    {
        // Each segment is found by name among the current object's children, or made there, so two
        // paths that share a head reuse the same objects.
        foreach (string name in path.Split('/')) from = from.Find(name) ?? Obj(name, from).transform;
        return from.gameObject;
    }

    static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();

    static Collider Box(GameObject go, Vector3 center, Vector3 size, bool trigger = false)
    {
        // center and size give the box local to the object; isTrigger makes Engine.Triggers test
        // this box against the others.
        var box = Add<Collider>(go);
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    static AudioSource Sound(GameObject go, float length)
    {
        var source = Add<AudioSource>(go);
        // The clip is named after its object, and its length bounds how long the source reports
        // isPlaying after Play.
        source.clip = new AudioClip { name = go.name, length = length };
        return source;
    }

    static Renderer Renderers(GameObject go, int materials)
    {
        var renderer = Add<Renderer>(go);
        // Materials are named after the object and their index, from "Sky 0" to "Sky 2" for the
        // sky.
        renderer.materials = Enumerable.Range(0, materials).Select(i => new Material { name = go.name + " " + i }).ToArray();
        return renderer;
    }

    // clips with their events spread over their length: the first at the start, the last (or only) one at the end
    static AnimationClip[] Clips(GameObject go, params (string name, float length, string[] events)[] clips)
    {
        // Reuses the object's Animation, so clips from a later call join the same component; the
        // first clip added becomes its default clip.
        var animation = go.GetComponent<Animation>() ?? Add<Animation>(go);
        var made = new AnimationClip[clips.Length];
        for (int c = 0; c < clips.Length; c++)
        {
            var (name, length, events) = clips[c];
            var clip = made[c] = new AnimationClip { length = length };
            for (int i = 0; i < events.Length; i++)
                clip.AddEvent(new AnimationEvent { time = events.Length == 1 ? length : length * i / (events.Length - 1), functionName = events[i] });
            animation.AddClip(clip, name);
        }
        return made;
    }
}
