// Level01..Level20: one course serves every level number. The car starts at the origin facing +z; three rings
// (z 10, 13, 16) lead into the parking bay (z 32); behind the start are a barrier gate (z -7) and a wall (z -15.5);
// past the bay are the jump camera triggers (z 42 and 48). The course's triggers are on "Ignore Raycast", out of
// the follow camera's obstacle cast. The UI sits far below the course.
using System;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Both the car's EVP wheels and the CarMode prefab's wheels use these four names. Wheels whose
    /// names start with WheelF steer.
    /// </summary>
    static readonly string[] wheelNames = { "WheelFL", "WheelFR", "WheelRL", "WheelRR" };

    /// <summary>
    /// A blank 64 by 64 texture, used wherever a field only needs some texture.
    /// </summary>
    static Texture2D Tex() { return new Texture2D(64, 64); }
    /// <summary>
    /// A material with no shader, told apart only by its name, which Show prints for renderers.
    /// </summary>
    static Material Mat(string name) { return new Material((Shader)null) { name = name }; }

    /// <summary>A child (or root) with a box collider of the given size at a local position, on a layer.</summary>
    static GameObject Box(GameObject parent, string name, Vector3 pos, Vector3 size, bool trigger, string layer = "Default", params Type[] types)
    {
        var go = Make(parent, name, types);
        go.transform.localPosition = pos;
        // The layer is looked up by name: the course's sensors use Ignore Raycast, and the car's
        // parts use PlayerCar or Noindent.
        go.layer = LayerMask.NameToLayer(layer);
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        // With trigger false the box is solid, as for the ground, the wall and the car's chassis.
        box.isTrigger = trigger;
        return go;
    }

    /// <summary>Sets each named field of c to a new child of that name with the field's type (a button carries a
    /// collider and a sprite, a plain object a sprite; arrays get three children, name0..name2).</summary>
    static T Fill<T>(T c, params string[] fields) where T : Component
    {
        foreach (var name in fields)
        {
            // Each name must be a public instance field of c's runtime type; otherwise f is null
            // and the next line throws.
            var f = c.GetType().GetField(name);
            // For an array field, the element type decides what each child carries.
            var t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            Func<string, object> one = n =>
            {
                // A UIButton type or any subclass gets a BoxCollider and a UISprite, so the button
                // added next is clickable. A GameObject field gets a bare object with a sprite,
                // and any other type gets an empty object.
                var go = Make(c.gameObject, n, typeof(UIButton).IsAssignableFrom(t) ? new[] { typeof(BoxCollider), typeof(UISprite) } : t == typeof(GameObject) ? new[] { typeof(UISprite) } : new Type[0]);
                // A GameObject field takes the object itself. Other types reuse a component of
                // type t already on the object, or else add one.
                return t == typeof(GameObject) ? go : (object)(go.GetComponent(t) ?? go.AddComponent(t));
            };
            if (!f.FieldType.IsArray) { f.SetValue(c, one(name)); continue; }
            // The length is fixed at three for every array field, whatever the field is used for.
            var arr = Array.CreateInstance(t, 3);
            for (int i = 0; i < 3; i++) arr.SetValue(one(name + i), i);
            f.SetValue(c, arr);
        }
        return c;
    }

    /// <summary>A UI layer, inactive until GameUIManager wakes it.</summary>
    static T Layer<T>(GameObject ui, string name, params string[] fields) where T : Component
    {
        // Children are created and wired while the layer is still active. Deactivating only the
        // layer root afterwards leaves each child's own active flag set.
        var layer = Fill(Make(ui, name, typeof(T)).GetComponent<T>(), fields);
        layer.gameObject.SetActive(false);
        return layer;
    }

    /// <summary>
    /// The level argument is never read in the body. Builds, in order: the scene roots (light,
    /// flare camera, state manager, ground, start marker, walk path), the Player and its prefabs,
    /// the ring path, the parking bay, the gate and wall, the jump triggers, and last the GameGUI
    /// with its layers.
    /// </summary>
    static void Level(int level)
    {
        Make(null, "Directional Light", typeof(Light));
        // The flare batch lives on a camera nested under the ProFlareSetup root.
        Add<ProFlareBatch>(Make(Make(null, "ProFlareSetup"), "ProFlareCamera", typeof(Camera)), "ProFlareBatch (MegaAtlas)");
        Make(null, "GameStateManager", typeof(GameStateManager));
        // The ground's top face is at y 0: a box 1 unit tall centred at y -0.5, 200 by 200 units,
        // on the Ground layer.
        Box(null, "Ground", new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200), false, "Ground");
        var start = Make(null, "PlayerCarPosition");
        // The spawn point is 1 unit above the ground's top face.
        start.transform.position = new Vector3(0, 1, 0);
        Make(null, "WalkPath", typeof(iTweenPath), typeof(WalkPath));

        var player = Make(null, "Player").AddComponent<Player>();
        player.PlayerCarPosition = start.transform;
        // Each of these prefab arrays holds a single entry.
        player.playerCarPrefab = new[] { Prefab(Car).transform };
        // The CarMode prefab gets wheel children with the same four names as the car.
        player.PlayerCarModePerfab = new[] { Prefab(() => { var m = Make(null, "CarMode", typeof(PlayerCarMode)); m.GetComponent<PlayerCarMode>().wheels = wheelNames.Select(n => Make(m, n).transform).ToArray(); return m; }).transform };
        player.PlayerCameraPerfab = Prefab(() => Make(null, "FollowCamera", typeof(Camera), typeof(FollowCamera))).transform;
        // The compass and the needle share one texture, and the skin is a new empty GUISkin.
        player.speedoMeterPrefab = Prefab(() => { var s = Make(null, "SpeedoMeter").AddComponent<SpeedoMeterScript>(); s.mySkin = new GUISkin(); s.compassTexture = s.needleTexture = Tex(); return s.gameObject; }).transform;
        player.PlayerControllerPerfab = Prefab(Controls).transform;
        player.alpha = Mat("alpha");

        var path = Make(null, "Path").AddComponent<PathCircleManager>();
        // Both greens share one material, and both reds share another.
        path.Green1_Material = path.Green2_Material = Mat("green");
        path.Red1_Material = path.Red2_Material = Mat("red");
        for (int i = 0; i < 3; i++)
        {
            // Each ring box is 8 wide, 3 tall and 0.4 deep along the course. Centred at y 1.5, it
            // spans from the ground up to y 3.
            var ring = Box(path.gameObject, "Ring" + (i + 1), new Vector3(0, 1.5f, 10 + 3 * i), new Vector3(8, 3, 0.4f), true, "Ignore Raycast", typeof(PathCirclePoint)).GetComponent<PathCirclePoint>();
            // The four circle fields are set by reflection to child transforms, each of which
            // carries a MeshRenderer.
            foreach (var n in new[] { "circle1", "circle1_1", "circle2", "circle2_1" }) typeof(PathCirclePoint).GetField(n).SetValue(ring, Make(ring.gameObject, n, typeof(MeshRenderer)).transform);
        }

        var bay = Make(null, "Parking", typeof(Parking));
        bay.transform.position = new Vector3(0, 0, 32);
        var parking = bay.GetComponent<Parking>();
        parking.move = Make(bay, "move", typeof(MeshRenderer)).transform;
        // The two route materials are swapped on the move renderer.
        parking.mmove1 = Mat("route over");
        parking.mmove2 = Mat("route on");
        Make(bay, "Border", typeof(MeshRenderer), typeof(ParkingBorder)).GetComponent<MeshRenderer>().sharedMaterial = Mat("border");
        Make(bay, "Place", typeof(ParkingPlace));
        var pixels = Make(bay, "Pixels", typeof(PlayerCarTriggers));
        // Fifteen sensors in a 3 by 5 grid. i % 3 gives x -0.7, 0 or 0.7, and i / 3 gives z from
        // -1.6 to 1.6 in steps of 0.8. For example, Pixel7 sits at x 0, z 0 in the middle of the
        // bay, and Pixel14 at x 0.7, z 1.6. Each is a trigger 0.2 by 0.5 by 0.2.
        for (int i = 0; i < 15; i++)
            Box(pixels, "Pixel" + i, new Vector3((i % 3 - 1) * 0.7f, 0.25f, (i / 3 - 2) * 0.8f), new Vector3(0.2f, 0.5f, 0.2f), true, "Ignore Raycast", typeof(MeshRenderer), typeof(ParkingPixel));

        // The gate is a child of the BalusterManager root.
        var gate = Make(Make(null, "Gates", typeof(BalusterManager)), "Gate", typeof(Baluster));
        gate.transform.position = new Vector3(0, 0, -7);
        // The gate's trigger zone is 8 by 4 by 4, centred on the gate.
        Box(gate, "Zone", Vector3.zero, new Vector3(8, 4, 4), true, "Ignore Raycast", typeof(BalusterCollision));
        // The BalusterRotate child is offset 3 units left of the gate and 1 unit up.
        Make(gate, "GameObject", typeof(BalusterRotate)).transform.localPosition = new Vector3(-3, 1, 0);
        // The solid wall is 1 deep and centred at z -15.5, so it spans z -16 to -15, with its face
        // toward the start at z -15.
        Box(null, "Wall", new Vector3(0, 1.5f, -15.5f), new Vector3(8, 3, 1), false, "Default", typeof(DimianCollisoin));
        // These two triggers are on the Default layer, unlike the ring, bay and gate sensors.
        var jumpIn = Box(null, "JumpIn", new Vector3(0, 1.5f, 42), new Vector3(8, 3, 0.4f), true, "Default", typeof(CameraInTrigger)).GetComponent<CameraInTrigger>();
        jumpIn.cameraPosition = Make(null, "JumpCamera").transform;
        // The jump camera stands at x 8, 6 units up and at z 45, midway between JumpIn and
        // JumpOut.
        jumpIn.cameraPosition.position = new Vector3(8, 6, 45);
        // JumpOut refers back to JumpIn through its camerain field.
        Box(null, "JumpOut", new Vector3(0, 1.5f, 48), new Vector3(8, 3, 0.4f), true, "Default", typeof(CameraOutTrigger)).GetComponent<CameraOutTrigger>().camerain = jumpIn;

        var gui = Make(null, "GameGUI");
        gui.transform.position = new Vector3(0, -1000, 0);
        // The GUI camera is a child of GameGUI, so it moves with the UI.
        Add<Camera>(gui, "Camera");
        var ui = Make(gui, "UI");
        var m = ui.AddComponent<GameUIManager>();
        // Layer wires each layer's named fields. The Fill calls that follow wire fields on the
        // components those fields produced.
        var game = m.m_GameLayer = Layer<GameLayer>(ui, "Game", "btnPause", "cameraSwitch", "protection", "parking", "coutdown", "levelLabel", "countdownResume", "m_LabelProgross");
        Fill(game.protection, "m_SpriteRound");
        Fill(game.parking, "m_SliderParking", "m_SliderParkingPre");
        Fill(game.coutdown, "m_LabelCountDown", "m_SpriteStars");
        var pause = m.m_GamePauseLayer = Layer<GamePauseLayer>(ui, "Pause", "close", "retry", "home", "levels", "help", "removeAds", "btns", "tilt", "wheel", "left", "right", "sound", "quality", "mask");
        // Only these pause buttons get a "text" sprite; left and right get none.
        foreach (var b in new UIButton[] { pause.retry, pause.home, pause.levels, pause.help, pause.removeAds, pause.btns, pause.tilt, pause.wheel }) Add<UISprite>(b.gameObject, "text");
        // btns, tilt and wheel get both "text" and "on" sprites, while left and right get only
        // "on".
        foreach (var b in new UIButton[] { pause.btns, pause.tilt, pause.wheel, pause.left, pause.right }) Add<UISprite>(b.gameObject, "on");
        var levels = m.m_GameLevelLayer = Layer<GameLevelLayer>(ui, "Levels", "m_ButtonPre", "m_ButtonNext", "m_ButtonClose", "mask", "m_UIScrollView", "m_GridObj");
        // Fill adds only the field's own component, so each scroll view gets its UIPanel here.
        levels.m_UIScrollView.gameObject.AddComponent<UIPanel>();
        // The level cell prefab is one object carrying a BoxCollider, a UISprite and a
        // GameLevelButton, whose fields are filled as children.
        levels.m_PrefabOfLevel = Prefab(() => Fill(Make(null, "LevelButton", typeof(BoxCollider), typeof(UISprite), typeof(GameLevelButton)).GetComponent<GameLevelButton>(), "levelNum", "m_Button", "m_Stars", "m_LabelScore", "m_LabelTime").gameObject);
        m.m_GameHelpLayer = Layer<GameHelpLayer>(ui, "Help", "m_ButtonClose", "m_ButtonPre", "m_ButtonNext", "cns", "ens", "hints", "m_UIScrollView");
        m.m_GameCrashLayer = Layer<GameCrashLayer>(ui, "Crash", "m_ButtonClose", "m_ButtonUnLock", "m_ButtonVideo", "title", "mask");
        m.m_GamePassLayer = Layer<GamePassLayer>(ui, "Pass", "btnlevels", "btnhome", "btnretry", "btnnext", "btnrank", "btnupgrade", "btnShare", "btnRate",
            "misson", "title", "yourtime", "targettime", "besttime", "score", "labelyourtime", "labeltargetitme", "labelmission", "labelbesttime", "labelscore", "labeldouble", "m_SpriteStars");
        var replay = m.m_GameRePlayLayer = Layer<GameRePlayLayer>(ui, "Replay", "m_ButtonPre", "m_ButtonNext", "m_ButtonResume", "m_Slider", "m_SliderThumb", "m_SliderFull");
        // The slider thumb gets its own BoxCollider.
        replay.m_SliderThumb.gameObject.AddComponent<BoxCollider>();
        // Changes to the slider call the replay layer's OnSlidercChange.
        replay.m_Slider.onChange.Add(new EventDelegate(replay.OnSlidercChange));
        m.m_GameUnLockLayer = Layer<GameUnLockLayer>(ui, "UnLock", "m_ButtonClose", "m_ButtonBuy", "m_ButtonVideo", "m_ButtonShare", "m_SpriteFree", "m_SpriteBuy", "m_SpriteShare", "title", "mask");
        m.m_GameFailLayer = Layer<GameFailLayer>(ui, "Fail", "btnlevels", "btnhome", "btnretry", "btnnext", "btnrank", "btnupgrade", "btnShare", "btnRate",
            "labeltargettime", "labelmission", "labelbesttime", "misson", "title", "targettime", "besttime");
        var shop = m.m_GameShopLayer = Layer<GameShopLayer>(ui, "Shop", "btnCar1", "btnCar2", "btnUnlimitedRepaired", "btnDouble", "btnUnlockAll", "btnUnlimitedEnergy", "btnRemoveAds", "btnSkin", "btnReturn", "scrollView", "uiGrid");
        shop.scrollView.gameObject.AddComponent<UIPanel>();
        var items = new[] { shop.btnUnlimitedRepaired, shop.btnDouble, shop.btnUnlockAll, shop.btnRemoveAds, shop.btnSkin };
        // Each of the five shop items gets a ShopItem with four filled children.
        foreach (var b in items) Fill(b.gameObject.AddComponent<ShopItem>(), "spritelock", "title", "mask", "buy");
        // The adjuster gets only the first four of those buttons, so btnSkin is left out.
        shop.uiGrid.AddComponent<GameShopAdjustLocation>().btns = items.Take(4).Select(b => b.gameObject).ToArray();
    }

    /// <summary>The player's car: pivot at the bottom, body collider above the chassis ("dipan"), the coverage trigger.</summary>
    static GameObject Car()
    {
        // The car root carries the physics, input, lights and ground audio. Its Rigidbody mass is
        // 1000.
        var car = Make(null, "Car", typeof(Rigidbody), typeof(EVP.VehicleController), typeof(PlayerCarInput), typeof(CarLightManager), typeof(GroundAudio));
        car.tag = "PlayerCar";
        car.layer = LayerMask.NameToLayer("PlayerCar");
        car.GetComponent<Rigidbody>().mass = 1000;
        var body = car.AddComponent<BoxCollider>();
        // The body box is 2 wide, 1 tall and 4.4 long, centred at y 0.9, so it spans y 0.4 to 1.4.
        // The dipan box below it, centred at 0.2 and 0.4 tall, spans y 0 to 0.4, so the body sits
        // directly on the chassis.
        body.center = new Vector3(0, 0.9f, 0);
        body.size = new Vector3(2, 1, 4.4f);
        Box(car, "dipan", new Vector3(0, 0.2f, 0), new Vector3(1.8f, 0.4f, 4), false, "PlayerCar");
        // Noindent is a trigger with the body's footprint. It spans y 0 to 1 and sits on its own
        // layer.
        Box(car, "Noindent", new Vector3(0, 0.5f, 0), new Vector3(2, 1, 4.4f), true, "Noindent");
        var carIn = Make(car, "CarIn", typeof(CarIn));
        Make(carIn, "CarInPoint").transform.localPosition = new Vector3(-0.4f, 1.2f, 0.2f);
        // The mirrors' viewports start where CarIn slides them in.
        Make(carIn, "Camera_Left", typeof(Camera), typeof(MirrorFlipCamera)).GetComponent<Camera>().rect = new Rect(0.2f, 0.55f, 0.2f, 0.4f);
        // The two mirror viewports lie symmetrically about the screen centre. The left one spans x
        // 0.2 to 0.4 and the right one x 0.6 to 0.8, both covering y 0.55 to 0.95.
        Make(carIn, "Camera_Right", typeof(Camera), typeof(MirrorFlipCamera)).GetComponent<Camera>().rect = new Rect(0.6f, 0.55f, 0.2f, 0.4f);
        Add<Projector>(car, "Projector");
        // The steering wheel is created with CarInWheelAxie.Z.
        Add<CarInWheel>(car, "SteeringWheel")._carInWheelAxie = CarInWheelAxie.Z;
        var lights = car.GetComponent<CarLightManager>();
        lights.frontLights = Make(car, "FrontLights");
        lights.brakeLights = Make(car, "BrakeLights");
        lights.rearLights = Make(car, "RearLights");
        var ground = car.GetComponent<GroundAudio>();
        ground.groundAudio = new AudioClip { name = "ground" };
        ground.groundAudioPitchFactor = 1;
        // Each EVP wheel gets its own child transform. Only the wheels whose names start with
        // WheelF steer.
        car.GetComponent<EVP.VehicleController>().wheels = wheelNames.Select(n => new EVP.Wheel { wheelTransform = Make(car, n).transform, steer = n.StartsWith("WheelF") }).ToArray();
        // Fly mode: four trigger thrusters that reach the ground when the car stands on it (the car starts above it).
        var thrusters = Enumerable.Range(0, 4).Select(i => Box(car, "Thruster" + i, new Vector3(i % 2 == 0 ? -0.8f : 0.8f, 0.2f, i < 2 ? 1.5f : -1.5f), Vector3.one * 0.5f, true, "Default", typeof(Thruster)).transform).ToArray();
        // Each thruster gets an empty ThrusterMesh child.
        foreach (var t in thrusters) Make(t.gameObject, "ThrusterMesh");
        var fly = car.AddComponent<FlyController>();
        // The index order is FL, FR, RL, RR. An even i is on the left at x -0.8, an odd i on the
        // right at x 0.8, and i below 2 is at the front at z 1.5, the rest at the rear at z -1.5.
        fly.thrustersFL = thrusters[0]; fly.thrustersFR = thrusters[1]; fly.thrustersRL = thrusters[2]; fly.thrustersRR = thrusters[3];
        return car;
    }

    /// <summary>The touch controls (TouchUIManager and its named children); sizes in inches from the screen edges.</summary>
    static GameObject Controls()
    {
        var c = Make(null, "CarController", typeof(TouchUIManager));
        var wheel = Add<MyCarWheel>(c, "MyCarWheel");
        // The wheel is placed 0.8 by 0.8 and has a radius of 0.45.
        wheel.currentTexture = Tex(); wheel.pointx = 0.8f; wheel.pointy = 0.8f; wheel.wheelRadius = 0.45f;
        var gear = Add<MyCarGear>(c, "MyCarGear");
        gear.forwardGearTextureNormal = gear.backGearTextureNormal = Tex(); gear.pointx = 2f; gear.pointy = 0.6f; gear.gearHeight = 0.6f;
        var brake = Add<MyCarBrake>(c, "MyCarBrake");
        brake.brakeCurrentTexture = Tex(); brake.pointx = 1.2f; brake.pointy = 0.6f; brake.brakeHeight = 0.6f;
        var pedal = Add<MyCarPadel>(c, "MyCarPadel");
        // Measured by pointx, the pedal lies furthest out at 4.2, past the gear at 2 and the brake
        // at 1.2.
        pedal.padelCurTexture = pedal.bgTexture = Tex(); pedal.pointx = 4.2f; pedal.pointy = 0.8f; pedal.height = 0.8f;
        var steer = Add<HandDragTurn>(c, "MyCarSteerButton");
        steer.dragTexture = steer.bgTexture = Tex(); steer.pointx = 1f; steer.pointy = 0.6f; steer.width = 1.4f;
        // TiltInput is added with its default field values.
        Add<TiltInput>(c, "MyCarTiltController");
        // FlyHand and MoveHand get identical textures, placement and width.
        foreach (var n in new[] { "FlyHand", "MoveHand" })
        {
            var hand = Add<HandDrag>(c, n);
            hand.normalTexture = hand.bgTexture = Tex(); hand.pointx = 1f; hand.pointy = 1.5f; hand.width = 0.5f;
        }
        return c;
    }
}
