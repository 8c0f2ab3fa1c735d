// The scenes that the engine would load from its scene files, built in code with the objects,
// names, tags and values that the scripts look up. Art is blank placeholder sprites.
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Each scene is a method that builds that scene's objects, and Register maps the names given to
/// Application.LoadLevel onto those methods.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Player.scenes["InitScene"] = InitScene;
        Player.scenes["MenuScene"] = MenuScene;
        Player.scenes["GameScene"] = GameScene;
        // Level scene names are the chapter name followed by the level number, the same strings as
        // in GlobalVars.targetTimes.
        Player.scenes["bay city1"] = BayCity1;
        Player.scenes["bay city2"] = BayCity2;
    }

    /// <summary>
    /// The parent is set before the position, and the position setter works in world space, so x
    /// and y are world coordinates, not offsets from the parent. With ui, RectTransform is passed
    /// to the constructor, so the object gets a RectTransform in place of a plain Transform.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, string tag = "Untagged", bool ui = false)
    {
        GameObject g = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent != null) g.transform.parent = parent.transform;
        g.transform.position = new Vector3(x, y, 0);
        g.tag = tag;
        return g;
    }

    // A UI panel that slides by its animator.
    static GameObject Panel(string name, GameObject parent)
    {
        GameObject g = Make(name, parent);
        g.AddComponent<Animator>();
        return g;
    }

    // Global lives across loads: chapter data, Google Play, ads and sound settings.
    static void InitScene()
    {
        GameObject global = Make("Global");
        GlobalVars vars = global.AddComponent<GlobalVars>();
        // One chapter, "bay city", with two levels, matching the two level scenes registered above
        // and the chapter object built in MenuScene.
        vars.levelAmounts = new[] { new GlobalVars.LevelAmount { name = "bay city", amount = 2 } };
        vars.targetTimes = new[] {
            new GlobalVars.TargetTime { name = "bay city1", target = 60 },
            new GlobalVars.TargetTime { name = "bay city2", target = 45 } };
        global.AddComponent<GPlay>();
        global.AddComponent<Ads>();
        // The mixer exposes only MusicVol and SFXVol, each starting at 0; SetFloat on any other
        // name returns false.
        global.AddComponent<AudioSettings>().mainMixer = new AudioMixer("MusicVol", "SFXVol");
        // The sources are added in this order, so GetComponents<AudioSource>() on Global returns
        // menu, completed and failed music in that order.
        Sounds(global, "menu music", "completed music", "failed music");
    }

    static void MenuScene()
    {
        GameObject menu = Make("Menu");
        MenuUI ui = menu.AddComponent<MenuUI>();
        ui.soundOn = new Sprite("soundOn");
        ui.soundOff = new Sprite("soundOff");
        ui.musicOn = new Sprite("musicOn");
        ui.musicOff = new Sprite("musicOff");
        GameObject title = Panel("TitleScreen", menu);
        Make("SoundButton", title).AddComponent<Image>();
        Make("MusicButton", title).AddComponent<Image>();
        Make("GooglePlay", title);
        // The chapter object is named after the chapter in levelAmounts, is tagged Chapter and
        // sits under the ChapterScreen panel.
        GameObject chapter = Make("bay city", Panel("ChapterScreen", menu), tag: "Chapter");
        Make("ScoreText", chapter).AddComponent<Text>();
        GameObject levels = Panel("LevelScreen", menu);
        // Ten level buttons are named 1 to 10. Each has a Lock child and a Stars child that holds
        // Star1BGImg to Star4BGImg, and each of those holds a Star.
        for (int i = 1; i <= 10; i++)
        {
            GameObject button = Make("" + i, levels);
            Make("Lock", button);
            GameObject stars = Make("Stars", button);
            for (int j = 1; j <= 4; j++) Make("Star", Make("Star" + j + "BGImg", stars));
        }
        Panel("HelpScreen", menu);
        Panel("InfoScreen", menu);
    }

    // The camera, the in-game UI with every path UI.Start looks up, and the loader that adds the level.
    static void GameScene()
    {
        GameObject camera = Make("MainCamera");
        // With orthographicSize 5 the view is 10 units high. By WorldToScreenPoint, a point at the
        // camera's x and y maps to the screen centre at depth 20 for objects at z 0.
        camera.transform.position = new Vector3(0, 0, -20);
        camera.AddComponent<Camera>().orthographicSize = 5;
        camera.AddComponent<CameraMove>();
        GameObject canvas = Make("UI");
        UI ui = canvas.AddComponent<UI>();
        ui.soundOn = new Sprite("soundOn");
        ui.soundOff = new Sprite("soundOff");
        ui.musicOn = new Sprite("musicOn");
        ui.musicOff = new Sprite("musicOff");
        GameObject inGame = Panel("InGame", canvas);
        Make("ObjectiveArrow", inGame, ui: true);
        foreach (string bar in new[] { "Fuel", "Repair" })
        {
            GameObject slider = Make(bar + "Bar", inGame);
            slider.AddComponent<Slider>();
            Make(bar + "Fill", Make("Fill Area", slider)).AddComponent<Image>();
        }
        // MissionComplete and MissionFailed below also have a child named BGPanel, so the three
        // are told apart by the path from their panel, such as "Paused/BGPanel".
        GameObject paused = Make("BGPanel", Panel("Paused", canvas));
        Make("SFX", paused).AddComponent<Image>();
        Make("Music", paused).AddComponent<Image>();
        GameObject complete = Make("BGPanel", Panel("MissionComplete", canvas));
        Make("ScoreText", complete).AddComponent<Text>();
        // Star1BG to Star4BG each hold a Star with its own Animator.
        for (int i = 1; i <= 4; i++) Make("Star" + i, Make("Star" + i + "BG", complete)).AddComponent<Animator>();
        for (int i = 1; i <= 3; i++)
        {
            GameObject bonus = Make("Bonus" + i, complete);
            bonus.AddComponent<Animator>();
            bonus.AddComponent<Text>();
        }
        // The Text child of hiScoreHolder has an Animator but no Text component.
        Make("Text", Make("hiScoreHolder", complete)).AddComponent<Animator>();
        Make("FailText", Make("BGPanel", Panel("MissionFailed", canvas))).AddComponent<Text>();
        Make("PropellerButton", Panel("TouchControls", canvas), ui: true);
        Make("Text", Panel("SubtitlePanel", canvas)).AddComponent<Text>();
        // The helicopter is handed to LevelSetup as a prefab rather than placed in the scene.
        Make("Loader").AddComponent<LevelSetup>().helicopter = Helicopter();
    }

    /// <summary>
    /// Box returns the collider so that a caller can keep it, as Helicopter does for
    /// Damage.colliders.
    /// </summary>
    static BoxCollider2D Box(GameObject g, float w, float h, float x = 0, float y = 0, bool trigger = false)
    {
        BoxCollider2D c = g.AddComponent<BoxCollider2D>();
        c.size = new Vector2(w, h);
        c.offset = new Vector2(x, y);
        c.isTrigger = trigger;
        return c;
    }

    /// <summary>
    /// Each name becomes its own AudioSource on g, in the order given.
    /// </summary>
    static void Sounds(GameObject g, params string[] sounds) { foreach (string s in sounds) g.AddComponent<AudioSource>().sound = s; }

    // The helicopter prefab, tagged Player; its colliders and DragLift are on its root.
    static GameObject Helicopter()
    {
        return Player.Prefab(() =>
        {
            GameObject h = Make("helicopter", tag: "Player");
            Rigidbody2D body = h.AddComponent<Rigidbody2D>();
            body.drag = 0.5f;
            body.angularDrag = 1;
            // The hull spans y -0.5 to 0.5 around the root. The skids, 0.2 high at offset -0.6,
            // span -0.7 to -0.5, so they stand below the hull and meet the ground first.
            BoxCollider2D hull = Box(h, 2, 1), skids = Box(h, 1.6f, 0.2f, 0, -0.6f);
            h.AddComponent<DragLift>().coefficient = 0.5f;
            h.AddComponent<Controls>();
            Rotor rotor = h.AddComponent<Rotor>();
            rotor.forceAmount = 30;
            rotor.maxRotorSpeed = 100;
            rotor.targetYvel = 3;
            rotor.rotateSpeed = 150;
            rotor.maxAnglVel = 60;
            rotor.damper = 5;
            h.AddComponent<Fuel>().fuel = 3000;
            Damage damage = h.AddComponent<Damage>();
            damage.health = 100;
            // colliders, maxVelocities and damageAmounts are all two long, in the order hull then
            // skids: maxVelocities gives the hull 4 and the skids 8, and damageAmounts gives both
            // 10.
            damage.colliders = new Collider2D[] { hull, skids };
            damage.maxVelocities = new[] { 4f, 8f };
            damage.damageAmounts = new[] { 10f, 10f };
            Sounds(h, "engine", "hit 1", "hit 2", "hit 3", "fire", "explosion");
            // The root is at the origin while it is built, so these world positions equal the
            // blades' local offsets.
            damage.rotors = new[] { Make("MainBlade", h, 0, 0.6f), Make("TailBlade", h, -1.2f, 0.2f) };
            damage.fire = Make("fire", h).AddComponent<ParticleSystem>();
            damage.smoke = Make("smoke", h).AddComponent<ParticleSystem>();
            damage.explosion = Make("explosion", h).AddComponent<ParticleSystem>();
            damage.damaged = Make("damaged", h).AddComponent<SpriteRenderer>();
            // The damage overlay starts with alpha 0, fully transparent.
            damage.damaged.color = new Color(0, 0, 0, 0);
            // Make takes world positions, so MagnetHolder sits at y -0.8 and the magnet at that
            // same point, a local offset of 0 from the holder.
            GameObject magnet = Make("magnet", Make("MagnetHolder", h, 0, -0.8f), 0, -0.8f, "magnet");
            magnet.AddComponent<Magnet>();
            magnet.AddComponent<Rigidbody2D>().isKinematic = true;
            // The edge is 0.6 wide and 0.1 below the magnet's origin.
            magnet.AddComponent<EdgeCollider2D>().points = new[] { new Vector2(-0.3f, -0.1f), new Vector2(0.3f, -0.1f) };
            Sounds(magnet, "attach", "release");
            return h;
        });
    }

    // A level's root, tagged Level, with its spawn point, bounds, ground and mission.
    static Mission Level(string name, float left, float right, float bottom, float top, bool useMagnet, out GameObject root)
    {
        // For bay city1, the bounds go to LeftBound at x -20, RightBound at x 40, BottomBound at y
        // -5 and TopBound at y 20; the spawn point is 0.75 above the origin.
        root = Make(name, tag: "Level");
        Make("SpawnPoint", root, 0, 0.75f);
        Make("LeftBound", root, left, 0);
        Make("RightBound", root, right, 0);
        Make("BottomBound", root, 0, bottom);
        Make("TopBound", root, 0, top);
        // The Mission lives on a child named Scripts, and Goal places each objective under that
        // child.
        Mission mission = Make("Scripts", root).AddComponent<Mission>();
        mission.useMagnet = useMagnet;
        return mission;
    }

    // The objective's trigger is a thin strip on the ground, where only the skids reach.
    static Objective Goal(Mission mission, string name, string type, string explanation, float x, float targetY, float y = 0)
    {
        GameObject g = Make(name, mission.gameObject, x, y);
        // The trigger is 3 wide and 0.3 high around y, so on ground whose top is at 0 it spans
        // -0.15 to 0.15.
        Box(g, 3, 0.3f, trigger: true);
        Objective objective = g.AddComponent<Objective>();
        objective.type = type;
        objective.explanation = explanation;
        // Target is made at world (x, targetY), not at an offset from the objective.
        GameObject target = Make("Target", g, x, targetY);
        // Both passengerPickUp and passengerDrop start with "passenger", so both of their targets
        // get a SpriteRenderer.
        if (type.StartsWith("passenger")) target.AddComponent<SpriteRenderer>();
        return objective;
    }

    static void Pickup(GameObject root, string type, float amount, float x, float y)
    {
        // The object is named by the lower-case type, so "Fuel" becomes "fuel".
        GameObject g = Make(type.ToLower(), root, x, y);
        Box(g, 1, 1, trigger: true);
        g.AddComponent<AudioSource>().sound = "pickup";
        ResourceCollect pickup = g.AddComponent<ResourceCollect>();
        pickup.type = type;
        pickup.amount = amount;
    }

    // Land on the pad, take the crate that comes down by parachute with the magnet, set it down on
    // the drop zone; fuel and repair pickups on the way.
    static void BayCity1()
    {
        GameObject root;
        Mission mission = Level("bay city1", -20, 40, -5, 20, true, out root);
        // Centred at x 10 and 60 wide, the ground runs from -20 to 40, the level's bounds, and its
        // top is at y 0.
        Box(Make("ground", root, 10, -0.5f), 60, 1);
        Objective pad = Goal(mission, "Pad", "landingPad", "land on the pad", 12, 1.5f);
        Objective cargo = Goal(mission, "Cargo", "pickUp", "pick up the crate with the magnet", -8, 12);
        // The crate is the Target child that Goal made at (-8, 12), found by name.
        GameObject crate = cargo.transform.Find("Target").gameObject;
        Rigidbody2D body = crate.AddComponent<Rigidbody2D>();
        body.drag = 2;
        Box(crate, 1, 1);
        crate.AddComponent<DragLift>().coefficient = 0.5f;
        crate.AddComponent<InitialVelocity>().velocity = new Vector2(1, 0);
        crate.AddComponent<ParachuteCut>();
        crate.AddComponent<DrawDistanceJoints>();
        // The parachute hangs 2 above the crate. Its body is kinematic, so it is not pulled by
        // gravity.
        GameObject chute = Make("parachute", crate, -8, 14);
        Rigidbody2D chuteBody = chute.AddComponent<Rigidbody2D>();
        chuteBody.isKinematic = true;
        // side takes -1 and then 1. Each pass adds one joint from a top corner of the crate (±0.5,
        // 0.5) to a point 1.5 to that side of the parachute, and one line child for that joint.
        for (int side = -1; side <= 1; side += 2)
        {
            DistanceJoint2D joint = crate.AddComponent<DistanceJoint2D>();
            joint.anchor = new Vector2(side * 0.5f, 0.5f);
            joint.connectedAnchor = new Vector2(side * 1.5f, 0);
            joint.connectedBody = chuteBody;
            Make("line", crate).AddComponent<LineRenderer>();
        }
        // The drop zone stands at (25, 1). Its trigger, moved up by 1.5, spans y 2.35 to 2.65. The
        // solid 3 by 2 box spans 0 to 2, so a crate resting on the box, from 2 to 3, overlaps the
        // trigger.
        Objective drop = Goal(mission, "DropZone", "dropZone", "set the crate down on the drop zone", 25, 3, 1);
        drop.GetComponent<BoxCollider2D>().offset = new Vector2(0, 1.5f);
        Box(drop.gameObject, 3, 2);
        // The objectives are in this order: pad, cargo, drop zone.
        mission.objectives = new[] { pad, cargo, drop };
        Pickup(root, "Fuel", 1500, 6, 3);
        Pickup(root, "Repair", 50, 18, 3);
    }

    // Take the passengers on the left to the far side, past a conveyor belt, a damage zone, a hot
    // air balloon and a water pool; a crusher stands beyond, and the background drifts.
    static void BayCity2()
    {
        GameObject root;
        Mission mission = Level("bay city2", -20, 45, -6, 20, false, out root);
        // The ground runs from -20 to 17, the pool floor from 17 to 25 with its top at -4, and the
        // far ground from 25 to 45, the right bound; the gap between the two grounds is the pool.
        Box(Make("ground", root, -1.5f, -0.5f), 37, 1);
        Box(Make("pool floor", root, 21, -4.5f), 8, 1);
        Box(Make("ground", root, 35, -0.5f), 20, 1);
        // The water, tagged Water, is a trigger that fills the pool from its floor at -4 up to
        // -0.5.
        GameObject water = Make("water", root, 21, -2.25f, "Water");
        Box(water, 8, 3.5f, trigger: true);
        Buoyancy buoyancy = water.AddComponent<Buoyancy>();
        buoyancy.minDensity = 1;
        buoyancy.maxDensity = 3;
        // The belt spans x 5 to 9 and y 0 to 0.5, resting on the ground.
        GameObject belt = Make("conveyor", root, 7, 0.25f);
        Box(belt, 4, 0.5f);
        belt.AddComponent<SurfaceEffector2D>();
        belt.AddComponent<ConveyorBelt>().velocity = -2;
        for (int i = 0; i < 2; i++)
        {
            // Wheels sit at x 5.5 and 8.5, at half scale.
            GameObject wheel = Make("conveyorwheel", belt, 5.5f + 3 * i, 0.25f);
            wheel.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            wheel.AddComponent<SpriteRenderer>();
        }
        // The damage zone is a trigger from x 12 to 14 and y 0 to 3, with its steam Effect at its
        // centre.
        GameObject zone = Make("damagezone", root, 13, 1.5f);
        Box(zone, 2, 3, trigger: true);
        zone.AddComponent<DamageZone>();
        GameObject effect = Make("Effect", zone, 13, 1.5f);
        effect.AddComponent<AudioSource>().sound = "steam";
        effect.AddComponent<ParticleSystem>();
        Box(Make("hotairballoon", root, 10, 7), 2, 3);
        GameObject crusher = Make("crusher", root, 40, 1.5f);
        Box(crusher, 2, 3, trigger: true);
        // The Spawner stands 2 above the crusher's centre, at y 3.5.
        Make("Spawner", crusher, 40, 3.5f);
        Crusher crush = crusher.AddComponent<Crusher>();
        crush.cube = Player.Prefab(() =>
        {
            GameObject cube = Make("cube");
            cube.AddComponent<SpriteRenderer>();
            cube.AddComponent<Rigidbody2D>();
            Box(cube, 0.5f, 0.5f);
            return cube;
        });
        crush.autoSpawn = true;
        crush.spawnInterval = 3;
        // Thrown cubes start moving towards lower x and upward.
        crush.throwSpeed = new Vector3(-3, 6, 0);
        crush.newName = "cube";
        GameObject background = Make("background", root, 0, 6);
        ParallaxBacground parallax = background.AddComponent<ParallaxBacground>();
        parallax.driftmovement = new Vector3(0.02f, 0, 0);
        parallax.depth = 0.2f;
        // i runs from -1 to 1, so the hills stand at x -10, 0 and 10. Each is 10 wide by
        // SpriteRenderer.bounds, so together they span -15 to 15 edge to edge.
        for (int i = -1; i <= 1; i++)
        {
            GameObject hills = Make("hills", background, 10 * i, 6);
            hills.transform.localScale = new Vector3(10, 4, 1);
            hills.AddComponent<SpriteRenderer>();
        }
        // The passengers wait at x -10, left of the spawn point at 0, and the destination is at x
        // 30 on the far ground.
        mission.objectives = new[] {
            Goal(mission, "Passengers", "passengerPickUp", "pick up the passengers", -10, 1),
            Goal(mission, "Destination", "passengerDrop", "fly the passengers to the far side", 30, 1) };
    }
}
