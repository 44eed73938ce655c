using System.IO;
using System.Linq;
using SA.Common.Util;
using UnityEngine;
using XQPlugins;
using Xunit;

/// <summary>J29 iOS parts and J30 car extras, on small objects built here (a minimal level: light, flare root, Player).</summary>
public class ExtrasTests
{
    class StoreAnswer : MonoBehaviour { public string failed; void FailedProducts(string id) { failed = id; } }

    // A fresh install on the splash, which stays until tapped: the stage for the objects built here.
    static void Splash() { Play.Start(); Play.Do("wait 1.6"); }

    // What Player.Awake needs when it holds no car; disabled so that its per-frame work (camera, replay) stays off.
    static void Level()
    {
        Engine.Deferred(() =>
        {
            Scenes.Make(null, "ProFlareSetup");
            Scenes.Make(null, "Directional Light", typeof(Light));
            var player = Scenes.Add<Player>(null, "Player");
            player.PlayerCarPosition = player.transform;
            player.playerCarPrefab = new Transform[1];
            player.enabled = false;
        });
    }

    // The touch controller with the children TouchUIManager finds, each control given a texture.
    static TouchUIManager Controls()
    {
        var tex = new Texture2D(64, 64);
        GameObject root = null;
        Engine.Deferred(() =>
        {
            root = Scenes.Make(null, "Controls");
            foreach (var (name, type) in new[] { ("MyCarWheel", typeof(MyCarWheel)), ("MyCarGear", typeof(MyCarGear)), ("MyCarBrake", typeof(MyCarBrake)), ("MyCarPadel", typeof(MyCarPadel)),
                ("MyCarSteerButton", typeof(HandDragTurn)), ("MyCarTiltController", typeof(TiltInput)), ("FlyHand", typeof(HandDrag)), ("MoveHand", typeof(HandDrag)) })
            {
                var control = Scenes.Make(root, name, type).GetComponent(type);
                foreach (var f in type.GetFields().Where(f => f.FieldType == typeof(Texture2D))) f.SetValue(control, tex);
            }
            root.AddComponent<TouchUIManager>();
        });
        return root.GetComponent<TouchUIManager>();
    }

    // A car over Ground (clear of the splash's collider) with EVP's controller (its gravity), FlyController and four trigger thrusters.
    static Transform FlyCar(float height)
    {
        Transform car = null;
        Engine.Deferred(() =>
        {
            var ground = Scenes.Add<BoxCollider>(null, "ground");
            ground.gameObject.layer = LayerMask.NameToLayer("Ground");
            ground.center = Vector3.down * 0.5f; ground.size = new Vector3(50, 1, 50);
            var go = Scenes.Make(null, "car", typeof(Rigidbody), typeof(BoxCollider), typeof(EVP.VehicleController), typeof(FlyController));
            go.transform.position = new Vector3(10, height, 0);
            go.GetComponent<Rigidbody>().mass = 1000;
            go.GetComponent<BoxCollider>().center = Vector3.up * 0.5f;
            var t = new Transform[4];
            for (int i = 0; i < 4; i++)
            {
                var thruster = Scenes.Add<BoxCollider>(go, "Thruster" + i);
                thruster.isTrigger = true; thruster.size = Vector3.one * 0.5f;
                thruster.transform.localPosition = new Vector3(i % 2 == 0 ? -0.8f : 0.8f, 0.2f, i < 2 ? 1.5f : -1.5f);
                thruster.gameObject.AddComponent<Thruster>();
                Scenes.Make(thruster.gameObject, "ThrusterMesh");
                t[i] = thruster.transform;
            }
            var fly = go.GetComponent<FlyController>();
            fly.thrustersFL = t[0]; fly.thrustersFR = t[1]; fly.thrustersRL = t[2]; fly.thrustersRR = t[3];
            car = go.transform;
        });
        return car;
    }

    [Fact]
    public void IosPartsReachGameCenterStoreLoadersAndScreenshot()
    {
        Play.Start();
        GameSave.instance.SetLevelPass(0, 40);
        Assert.Equal(1, GameCenterManager.Scores.Single(s => s.Key.EndsWith(".Levels")).Value);
        Assert.Equal(GameSave.instance.GetLevelData(CarType.CAR_C, 0).nScore, GameCenterManager.Scores.Single(s => s.Key.EndsWith(".Score")).Value);
        var log = new StringWriter(); var stdout = System.Console.Out;
        System.Console.SetOut(log);
        IOS_GameCenter.instance.showLeaderBoard();
        System.Console.SetOut(stdout);
        Assert.Contains("GameCenterManager.ShowLeaderboards", log.ToString());

        var store = IOS_InAppPurchase.instance.gameObject.AddComponent<StoreAnswer>();
        IOS_InAppPurchase.instance.BuyIndex(PayManager.PayType.car1);
        Assert.Null(store.failed);
        IOS_InAppPurchase.instance.BuyIndex(PayManager.PayType.RewindTime);
        Assert.EndsWith(".RewindTime", store.failed);
        Assert.False(GameSave.instance.rewindTime);
        IOS_InAppPurchase.instance.UnlockProducts(store.failed);
        Assert.True(GameSave.instance.rewindTime);

        var png = Path.GetTempFileName();
        var head = new byte[24]; head[0] = 0x89; head[1] = (byte)'P'; head[2] = (byte)'N'; head[3] = (byte)'G'; head[19] = 4; head[23] = 2;
        File.WriteAllBytes(png, head);
        GameObject prefab = null; Texture2D web = null, shot = null;
        Loader.LoadPrefab("Perfabs/Flares/SpaceSun", g => prefab = g);
        Loader.LoadWebTexture("file://" + png, t => web = t);
        SA.Common.Util.Screen.TakeScreenshot(t => shot = t);
        Play.Do("frames 2");
        Assert.Equal("SpaceSun(Clone)", prefab.name);
        Assert.Equal(4, web.width);
        Assert.Equal(UnityEngine.Screen.width, shot.width);
    }

    [Fact]
    public void FlyModeHoversLandsOnGroundAndTakesOffAgain()
    {
        Splash();
        Level();
        var controls = Controls();
        GameConfig.PlayerControlMode = ControlMode.Fly; // as the menu's mode button leaves it
        var car = FlyCar(3);
        Play.Do("key W down", "wait 1");
        Assert.Equal(3, car.position.y, 2);
        Assert.Equal(15, car.Find("Thruster0/ThrusterMesh").localEulerAngles.x, 1);

        controls.SetFlyInput(-0.5f);
        Play.Do("key W up", "wait 2");
        Assert.Equal(ControlMode.Car, GameConfig.PlayerControlMode); // a thruster touched Ground
        Assert.Equal(0, car.position.y, 3);

        controls.SetFlyInput(0.5f);
        Play.Do("wait 0.5");
        Assert.Equal(ControlMode.Fly, GameConfig.PlayerControlMode);
        Assert.True(car.position.y > 1);
    }

    [Fact]
    public void LevelStartSetsDayLighting()
    {
        Splash();
        RenderSettings.ambientLight = Color.black;
        Level();
        Assert.Equal(new Color(0.7f, 0.7f, 0.7f), RenderSettings.ambientLight);
        Assert.NotNull(GameObject.Find("SpaceSun(Clone)"));
        Assert.Equal(LightShadows.Soft, GameObject.Find("Directional Light").GetComponent<Light>().shadows);
    }

    [Fact]
    public void InCarMirrorsFlipAndDemoScriptsMove()
    {
        Splash();
        GameObject carIn = null;
        Transform pusher = null, spinner = null, flyThrough = null;
        Engine.Deferred(() =>
        {
            carIn = Scenes.Make(null, "CarIn", typeof(CarIn));
            Scenes.Make(carIn, "Camera_Left", typeof(Camera), typeof(MirrorFlipCamera));
            Scenes.Make(carIn, "Camera_Right", typeof(Camera), typeof(MirrorFlipCamera));
            carIn.SetActive(false);
            pusher = Scenes.Make(null, "pusher", typeof(Rigidbody), typeof(PlayerScript)).transform;
            spinner = Scenes.Make(null, "spinner", typeof(ActRotatorExample)).transform;
            flyThrough = Scenes.Make(null, "flyThrough", typeof(FlyThrough)).transform;
        });
        carIn.SetActive(true);
        Play.Do("frames 1");
        Assert.All(carIn.GetComponentsInChildren<Camera>(), c => Assert.True(c.projectionMatrix.m00 < 0));

        Play.Do("key W down", "key W up", "key D down", "wait 1", "key D up", "touch 0 1500 500", "wait 1", "lift 0");
        Assert.Equal(35, pusher.GetComponent<Rigidbody>().velocity.z, 1);
        Assert.InRange(pusher.eulerAngles.y, 95, 105);
        Assert.NotEqual(Quaternion.identity, spinner.rotation);
        Assert.InRange(flyThrough.position.z, 28, 32);
    }

    [Fact]
    public void FlyPhysicsFollowTheTouchControlsInFlyModeOnly()
    {
        Splash();
        var controls = Controls();
        Rigidbody car = null;
        CarFlyPhysics flyer = null;
        HeliPhysics heli = null;
        Engine.Deferred(() =>
        {
            car = Scenes.Add<Rigidbody>(null, "car");
            car.mass = 1000;
            flyer = Scenes.Make(null, "flyer", typeof(Rigidbody), typeof(HingeJoint), typeof(MeshRenderer), typeof(CarFlyPhysics)).GetComponent<CarFlyPhysics>();
            flyer.playerCarRigidBody = car;
            heli = Scenes.Make(null, "heli", typeof(Rigidbody), typeof(HeliPhysics)).GetComponent<HeliPhysics>();
        });
        controls.SetFlyInput(1);
        Play.Do("key UpArrow down", "key RightArrow down", "wait 1");
        Assert.Equal(Vector3.zero, flyer.transform.position);
        Assert.Equal(0, heli.GetEngineForceValue());

        GameConfig.PlayerControlMode = ControlMode.Fly;
        Play.Do("wait 1");
        Assert.True(heli.GetEngineForceValue() > 0.3f);
        Assert.True(heli.transform.position.y > 0);
        Assert.True(flyer.transform.position.magnitude > 0.1f);
        var bank = flyer.GetComponent<HingeJoint>().limits;
        Assert.Equal(2, bank.max - bank.min, 3);
        Assert.True(bank.min > -1);
    }

    [Fact]
    public void NightModeDarkensTheSceneAndDayRestoresShaders()
    {
        Play.Start();
        Material road = new Material(Shader.Find("Mobile/Diffuse")) { name = "road" };
        Engine.Deferred(() =>
        {
            Scenes.Make(null, "Directional Light", typeof(Light));
            Scenes.Make(null, "OtherLights");
            Scenes.Add<MeshRenderer>(Scenes.Make(null, "Road"), "lane").sharedMaterial = road;
        });
        var lighting = new DayNightManager();
        lighting.SetIsNight(true, EffectLevel.Fast);
        Assert.Equal(new Color(0.4f, 0.4f, 0.4f), RenderSettings.ambientLight);
        Assert.Null(GameObject.Find("Directional Light"));
        Assert.Null(GameObject.Find("OtherLights"));
        Assert.Equal("Diffuse", road.shader.name);

        lighting.SetIsNight(false, EffectLevel.Fast);
        Assert.Equal("Mobile/Diffuse", road.shader.name);
        Assert.Equal(LightShadows.None, GameObject.Find("Directional Light").GetComponent<Light>().shadows);
    }
}
