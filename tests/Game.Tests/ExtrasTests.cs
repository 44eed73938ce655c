/*
 * Covers the iOS-facing parts and the car extras, starting the game through Play and driving it
 * with scripted steps. The tests reach Game Center reports and the store's purchase answers, and
 * the prefab, web texture and screenshot loaders. They also cover fly mode in a level, the in-car
 * mirror cameras and demo movement scripts, the fly physics components, and the day and night
 * lighting switch. Objects under test are built inside Engine.Deferred, and the assertions read
 * back engine state, the save and the components' fields.
 */
using System.IO;
using System.Linq;
using SA.Common.Util;
using UnityEngine;
using XQPlugins;
using Xunit;

/// <summary>J29 iOS parts and J30 car extras.</summary>
public class ExtrasTests
{
    /// <summary>
    /// Added to the store's object to catch a FailedProducts message: failed keeps the product id
    /// of the last failed purchase and stays null while none has failed.
    /// </summary>
    class StoreAnswer : MonoBehaviour { public string failed; void FailedProducts(string id) { failed = id; } }

    // A fresh install on the splash, which stays until tapped: the stage for the objects built here.
    static void Splash() { Play.Start(); Play.Do("wait 1.6"); }

    [Fact]
    public void IosPartsReachGameCenterStoreLoadersAndScreenshot()
    {
        Play.Start();
        // Passing level 0 in 40 s reports one passed level and that level's saved score to Game
        // Center.
        GameSave.instance.SetLevelPass(0, 40);
        Assert.Equal(1, GameCenterManager.Scores.Single(s => s.Key.EndsWith(".Levels")).Value);
        Assert.Equal(GameSave.instance.GetLevelData(CarType.CAR_C, 0).nScore, GameCenterManager.Scores.Single(s => s.Key.EndsWith(".Score")).Value);
        // Play.Output captures what the call writes, here the Game Center leaderboard request.
        Assert.Contains("GameCenterManager.ShowLeaderboards", Play.Output(IOS_GameCenter.instance.showLeaderBoard));

        var store = IOS_InAppPurchase.instance.gameObject.AddComponent<StoreAnswer>();
        // Buying a car raises no failure; the rewind-time purchase fails, with a product id ending
        // in .RewindTime.
        IOS_InAppPurchase.instance.BuyIndex(PayManager.PayType.car1);
        Assert.Null(store.failed);
        IOS_InAppPurchase.instance.BuyIndex(PayManager.PayType.RewindTime);
        Assert.EndsWith(".RewindTime", store.failed);
        Assert.False(GameSave.instance.rewindTime);
        // Unlocking by that product id grants the rewind time that the failed purchase did not.
        IOS_InAppPurchase.instance.UnlockProducts(store.failed);
        Assert.True(GameSave.instance.rewindTime);

        var png = Path.GetTempFileName();
        // Only the leading signature bytes and the big-endian width and height fields of a PNG
        // header are set; the web loader must read a width of 4 from them.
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
    public void ModeButtonThenALevelFliesTheCarThatHoversLandsAndTakesOffAgain()
    {
        Play.Start();
        // Goes from the splash through the mode and mission buttons into the first level, then
        // waits before closing its help screen.
        Play.Do("wait 1.6", "tap UI Root/Splash", "frames 1", "tap UI Root/MainLayer/Mode", "tap UI Root/MainLayer/Mission",
            "tap UI Root/LevelLayer/ScrollView/Grid/0-page/00-AButton", "frames 5", "wait 5.5", "tap GameGUI/UI/Help/m_ButtonClose");
        Assert.Equal(ControlMode.Fly, GameConfig.PlayerControlMode);
        var controls = TouchUIManager.Instance();
        var car = LevelTests.Car;
        Assert.Equal(new Color(0.7f, 0.7f, 0.7f), RenderSettings.ambientLight); // the level's day lighting
        Assert.NotNull(GameObject.Find("SpaceSun(Clone)"));

        // Half fly input, with W and A held for half a second, lifts the car above height 1.
        controls.SetFlyInput(0.5f);
        Play.Do("key W down", "key A down", "wait 0.5", "key W up", "key A up");
        Assert.True(car.position.y > 1);
        Assert.Equal(0, car.eulerAngles.y, 1); // fly mode holds the heading

        // Negative fly input brings the car down to height 0, and control switches back to the
        // car.
        controls.SetFlyInput(-0.5f);
        Play.Do("wait 2");
        Assert.Equal(ControlMode.Car, GameConfig.PlayerControlMode); // a thruster touched Ground
        Assert.Equal(0, car.position.y, 2);
    }

    [Fact]
    public void InCarMirrorsFlipAndDemoScriptsMove()
    {
        LevelTests.Begin();
        Transform pusher = null, spinner = null, flyThrough = null;
        Engine.Deferred(() =>
        {
            pusher = Scenes.Make(null, "pusher", typeof(Rigidbody), typeof(PlayerScript)).transform;
            spinner = Scenes.Make(null, "spinner", typeof(ActRotatorExample)).transform;
            flyThrough = Scenes.Make(null, "flyThrough", typeof(FlyThrough)).transform;
        });
        // The camera switch moves the view inside the car.
        Play.Do("tap GameGUI/UI/Game/cameraSwitch", "frames 1");
        var carIn = Play.At("Car(Clone)/CarIn");
        var mirrors = carIn.GetComponentsInChildren<MirrorFlipCamera>();
        Assert.Equal(2, mirrors.Length);
        // A negative m00 in the projection mirrors the picture left to right, as a mirror shows
        // it.
        Assert.All(mirrors, m => Assert.True(m.GetComponent<Camera>().projectionMatrix.m00 < 0));
        Play.Do("tap GameGUI/UI/Game/cameraSwitch", "frames 1");
        Assert.False(carIn.activeSelf); // back outside, the mirrors are off

        // W is tapped, D is held for a second, then a touch on the right of the screen is held for
        // a second, driving the pusher and the demo movers together.
        Play.Do("key W down", "key W up", "key D down", "wait 1", "key D up", "touch 0 1500 500", "wait 1", "lift 0");
        // The pusher ends moving at 35 along z and is turned to about 100 degrees by the D hold,
        // while the fly-through has reached about 30 along z.
        Assert.Equal(35, pusher.GetComponent<Rigidbody>().velocity.z, 1);
        Assert.InRange(pusher.eulerAngles.y, 95, 105);
        Assert.NotEqual(Quaternion.identity, spinner.rotation);
        Assert.InRange(flyThrough.position.z, 28, 32);
    }

    [Fact]
    public void FlyPhysicsFollowTheTouchControlsInFlyModeOnly()
    {
        LevelTests.Begin();
        var controls = TouchUIManager.Instance();
        Rigidbody car = null;
        CarFlyPhysics flyer = null;
        HeliPhysics heli = null, damaged = null;
        Engine.Deferred(() =>
        {
            car = Scenes.Add<Rigidbody>(null, "car");
            car.mass = 1000;
            flyer = Scenes.Make(null, "flyer", typeof(Rigidbody), typeof(HingeJoint), typeof(MeshRenderer), typeof(CarFlyPhysics)).GetComponent<CarFlyPhysics>();
            flyer.playerCarRigidBody = car;
            heli = Scenes.Make(null, "heli", typeof(Rigidbody), typeof(HeliPhysics)).GetComponent<HeliPhysics>();
            damaged = Scenes.Make(null, "damaged", typeof(Rigidbody), typeof(HeliPhysics)).GetComponent<HeliPhysics>();
            damaged.heliState = HeliPhysics.HeliState.Damaged;
        });
        // Arrow keys before fly mode leave the flyer at the origin and the helicopter's engine at
        // 0.
        Play.Do("key UpArrow down", "key RightArrow down", "wait 1");
        Assert.Equal(Vector3.zero, flyer.transform.position);
        Assert.Equal(0, heli.GetEngineForceValue());

        // Full fly input switches to fly mode, and from then on the same inputs move the flyer and
        // lift the helicopter.
        controls.SetFlyInput(1);
        Play.Do("wait 1");
        Assert.Equal(ControlMode.Fly, GameConfig.PlayerControlMode);
        Assert.True(heli.GetEngineForceValue() > 0.3f);
        Assert.True(heli.transform.position.y > 0);
        Assert.Equal(0, damaged.GetEngineForceValue()); // a grounded one sinking stays down
        Assert.True(flyer.transform.position.magnitude > 0.1f);
        // The hinge's bank limits span 2 degrees with a minimum above -1, keeping the tilt in a
        // narrow band.
        var bank = flyer.GetComponent<HingeJoint>().limits;
        Assert.Equal(2, bank.max - bank.min, 3);
        Assert.True(bank.min > -1);
        for (int i = 0; i < 6; i++) // a release in each of the six frames of a physics cycle, one of which has no step
        {
            // One tap of D, then five frames; horizontalMove must be back to 0 after each.
            Play.Do("key D down", "key D up", "frames 5");
            Assert.Equal(0, heli.horizontalMove);
        }
    }

    [Fact]
    public void NightModeDarkensTheSceneAndDayRestoresShaders()
    {
        Play.Start();
        // Two materials whose shaders night mode swaps, and the building atlas that lit windows
        // replace on some houses.
        Material road = new Material(Shader.Find("Mobile/Diffuse")) { name = "road" };
        Material lit = new Material(Shader.Find("Mobile/Unlit (Supports Lightmap)")) { name = "lit" };
        Material atlas = new Material(Shader.Find("Mobile/Diffuse")) { name = "Buildings_DS_Atlas" };
        MeshRenderer[] houses = null;
        Engine.Deferred(() =>
        {
            Scenes.Make(null, "Directional Light", typeof(Light));
            Scenes.Make(null, "OtherLights");
            var roads = Scenes.Make(null, "Road");
            Scenes.Add<MeshRenderer>(roads, "lane").sharedMaterial = road;
            Scenes.Add<MeshRenderer>(roads, "lamp").sharedMaterial = lit;
            houses = Enumerable.Range(0, 20).Select(i => Scenes.Add<MeshRenderer>(null, "house" + i)).ToArray();
            foreach (var house in houses) house.sharedMaterial = atlas;
        });
        // A baked lightmap set that night clears and day must restore as the same array.
        var baked = new[] { new LightmapData() };
        LightmapSettings.lightmaps = baked;
        var lighting = new DayNightManager();
        // The switch acts at once: the asserts below read the scene with no frame stepped in
        // between.
        lighting.SetIsNight(true, EffectLevel.Fast);
        Assert.Equal(new Color(0.4f, 0.4f, 0.4f), RenderSettings.ambientLight);
        Assert.Null(GameObject.Find("Directional Light"));
        Assert.Null(GameObject.Find("OtherLights"));
        Assert.Equal("Diffuse", road.shader.name);
        Assert.Equal("Diffuse", lit.shader.name);
        Assert.Null(LightmapSettings.lightmaps);
        Assert.Contains(houses, h => h.sharedMaterial.name == "Buildings_DS_Atlas_Night"); // about two in three get lit windows

        // Day puts each original shader and the shared atlas back and restores the very lightmap
        // array, and at Fast the directional light returns without shadows.
        lighting.SetIsNight(false, EffectLevel.Fast);
        Assert.Equal("Mobile/Diffuse", road.shader.name);
        Assert.Equal("Mobile/Unlit (Supports Lightmap)", lit.shader.name);
        Assert.All(houses, h => Assert.Same(atlas, h.sharedMaterial));
        Assert.Same(baked, LightmapSettings.lightmaps);
        Assert.Equal(LightShadows.None, GameObject.Find("Directional Light").GetComponent<Light>().shadows);
        // Switching to night and back once more must not add a second sun prefab.
        lighting.SetIsNight(true, EffectLevel.Fast);
        lighting.SetIsNight(false, EffectLevel.Fast);
        Assert.Single(Object.FindObjectsOfType(typeof(GameObject)), o => o.name == "SpaceSun(Clone)");
    }
}
