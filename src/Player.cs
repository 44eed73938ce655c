/*
 * Owns the player's car and what hangs off it. Awake builds the physics car, follow camera,
 * speedometer and touch controller, and Start wires camera and input, then pauses the game. While
 * GameConfig.PlayerState is Play, each physics step records a ReplayInformation frame. A crash or
 * level-up swaps the physics car for a display copy (PlayerCarMode) posed from recorded frames,
 * and EndReplay builds a new physics car at the copy's pose. Most methods read PlayerCar,
 * PlayerCarMode, the camera's ViewState and GameConfig, so the car must exist before camera, sound
 * or speed calls.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;

public class Player : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last Player to wake wins.
    /// </summary>
    static Player _instance = null;
    public Transform PlayerCameraPerfab;
    public Transform[] PlayerCarModePerfab;
    public Transform PlayerCarPosition;
    public Transform PlayerControllerPerfab;
    public Transform speedoMeterPrefab;  
    public Transform speedoMeter;
    public Transform ProFlareSetup;
    private Transform ProFlareSetupTransform;
    public ProFlareBatch proFlareBatch;
    public Transform[] playerCarPrefab;


    public float cameraMinDis = 10;
    public float cameraMaxDis = 40;
    public float cameraDis = 15;
    public float CameraX;
    public float CameraY = 30;

    public bool isHaveCarInMode;
    private Transform PlayerCamera;
    private Transform PlayerCar;
    private Transform PlayerCarMode;
    private PlayerCarMode _playerCarMode;
    private ControlModeManager playerCarControlModeManager;
    private EVP.VehicleController PlayerCarAxles;
    private Transform PlayerController;
    private Transform PlayerSkidmarks;
    private FollowCamera followCamera;

    private TouchUIManager controlManager;

    public FollowCamera FollowCamera
    {
        get { return followCamera; }
        set { followCamera = value; }
    }

    private Transform CarIn;

    private Replay _replay;
    public Replay Replay
    {
        get { return _replay; }
        set { _replay = value; }
    }

    /// <summary>
    /// Unity's bool conversion is false for a destroyed object, so this returns null after
    /// destruction as well as before Awake.
    /// </summary>
    public static Player Instance()
    {
        if (_instance)
            return Player._instance;

        return null;
    }

    void Awake()
    {
        Player._instance = this;

        GameConfig.ComputeNightLevel();

        // One Replay per scene: GameReStart clears it, and LaunchReplay reads its last frame.
        _replay = new Replay();

        // The car is built before the camera exists, so the camera wiring inside CreatePlayerCar
        // finds followCamera null and is skipped, and Start repeats it. The speedometer below
        // reads PlayerCar's Rigidbody, so this call must come first.
        CreatePlayerCar(PlayerCarPosition.position, PlayerCarPosition.rotation);
        if (PlayerCameraPerfab)
        {
            PlayerCamera = Instantiate(PlayerCameraPerfab) as Transform;
            followCamera = PlayerCamera.GetComponent<FollowCamera>();
        }
        if (speedoMeterPrefab)
        {
            speedoMeter = Instantiate(speedoMeterPrefab) as Transform;
            SpeedoMeterScript speedoMeterScript = speedoMeter.GetComponent<SpeedoMeterScript>();
            speedoMeterScript.playerRigidbody = PlayerCar.GetComponent<Rigidbody>();
            // Hidden until GameStart or GameContinue shows it.
            speedoMeter.gameObject.SetActive(false);
        }
        if (PlayerControllerPerfab)
        {
            PlayerController = Instantiate(PlayerControllerPerfab) as Transform;
            controlManager = PlayerController.GetComponent<TouchUIManager>();

        }

        // Needs a scene object named ProFlareSetup; without one this line throws.
        ProFlareSetupTransform = GameObject.Find("ProFlareSetup").transform;


        ProFlareBatch flareBatch = ProFlareSetupTransform.GetComponentInChildren<ProFlareBatch>();
        if (flareBatch != null)
        {
            // The batch first takes its parent's camera and is then switched to the follow camera,
            // so followCamera must have been created above.
            flareBatch.FlareCamera = flareBatch.transform.parent.GetComponent<Camera>();
            flareBatch.SwitchCamera(followCamera.transform.GetComponent<Camera>());
            flareBatch.ForceRefresh();
        }
        // Field initializers run before Awake, so the 96 default is replaced here.
        tempDpi = MathTools.dpi;

        GameObject dLight = GameObject.Find("Directional Light");
        // Points the directional light straight down, whatever the scene set.
        dLight.transform.localRotation = Quaternion.Euler(90, 0, 0);

        new DayNightManager().SetIsNight(GameConfig.NNight, EffectLevel.Good);
    }


    float tempDpi = 96f;
    // Use this for initialization
    void Start()
    {

        // Same wiring as SetPlayerCarFollowCamera, repeated here because Awake ran it before the
        // camera existed.
        if (followCamera)
        {
            followCamera.SetCurrentTarget(PlayerCar);
            followCamera.SetControllers(PlayerController);
            followCamera.SetCarInPoint(CarIn.Find("CarInPoint"));
            followCamera.distMinLimit = cameraMinDis;
            followCamera.distMaxLimit = cameraMaxDis;
            CarIn.gameObject.SetActive(false);
        }

        // When an NGUI camera exists, EasyTouch is given it and a single-bit mask of the UI layer,
        // so touches over that layer count as GUI.
        if (GameObject.Find("GameGUI/Camera"))
        {
            EasyTouch.instance.enabledNGuiMode = true;
            EasyTouch.instance.nGUICameras.Add(GameObject.Find("GameGUI/Camera").GetComponent<Camera>());
            EasyTouch.instance.nGUILayers = 1 << LayerMask.NameToLayer("UI");
        }

        proFlareBatch = ProFlareSetupTransform.Find("ProFlareCamera/ProFlareBatch (MegaAtlas)").GetComponent<ProFlareBatch>();
        proFlareBatch.ForceRefresh();
        // The scene starts paused: FixedUpdate records nothing and barriers stay still until
        // something sets Play.
        GameConfig.PlayerState = PlayerState.Pause;

        TouchUIManager.Instance().Reset();

        InitPlayerByControlMode();

        InitCameraPos();
    }

    /// <summary>
    /// Sets the defaults LoadCameraRotation later applies: on-road distance, yaw 0, pitch 30.
    /// </summary>
    public void InitCameraPos()
    {
        cameraDis = followCamera.onRoadDis;
        CameraX = 0;
        CameraY = 30f;
    }

    /// <summary>
    /// Both sound methods look up the component on the current car at each call and do nothing if
    /// it is missing.
    /// </summary>
    public void PauseSound()
    {
        EVP.VehicleAudio vehicleAudio = PlayerCar.GetComponent<EVP.VehicleAudio>();
        if (vehicleAudio)
        {
            vehicleAudio.Pause();
        }
    }

    public void UnPauseSound()
    {
        EVP.VehicleAudio vehicleAudio = PlayerCar.GetComponent<EVP.VehicleAudio>();
        if (vehicleAudio)
        {
            vehicleAudio.Continue();
        }
    }

    /// <summary>
    /// Recording runs once per physics step, so at Unity's default 0.02 s step one second of play
    /// adds 50 frames.
    /// </summary>
    void FixedUpdate()
    {
        if (GameConfig.PlayerState == PlayerState.Play)
        {
            SaveCurrentFrameReplayInformation();
        }

        // Outside the interior view, the car turns see-through when the camera is closer than 4
        // units. isAlpha makes each swap happen once per crossing rather than every step.
        if (followCamera.ViewState != ViewState.CARIN && GameConfig.PlayerState == PlayerState.Play)
        {
            if (Vector3.Distance(followCamera.transform.position, PlayerCar.position) < 4f)
            {
                if (!isAlpha)
                {
                    SetPlayerCarAlpha(true);
                    isAlpha = true;
                }
            }
            else
            {
                if (isAlpha)
                {
                    SetPlayerCarAlpha(false);
                    isAlpha = false;
                }
            }
        }
    }

    /// <summary>
    /// materials[i] belongs to renders[i], and InitMaterials refills both for each new car.
    /// </summary>
    bool isAlpha = false;
    public Material alpha;
    public Material[][] materials;
    public Renderer[] renders;
    /// <summary>
    /// True gives every slot the shared alpha material; false restores the arrays cached
    /// by InitMaterials, so renders and materials must still describe the same car.
    /// </summary>
    public void SetPlayerCarAlpha(bool b)
    {
        if (b)
        {
            for (int i = 0; i < renders.Length; i++)
            {
                // A new array per renderer keeps its slot count and leaves the cached arrays in
                // materials untouched for the restore.
                Material[] tempMats = new Material[renders[i].materials.Length];
                for (int j = 0; j < renders[i].materials.Length; j++)
                {
                    tempMats[j] = alpha;
                }
                renders[i].materials = tempMats;
            }
        }
        else
        {
            for (int i = 0; i < renders.Length; i++)
            {
                renders[i].materials = materials[i];
            }
        }
    }
    /// <summary>
    /// Runs at the end of CreatePlayerCar; with no car, the previous cache is kept.
    /// </summary>
    void InitMaterials()
    {
        if (PlayerCar)
        {
            renders = PlayerCar.GetComponentsInChildren<Renderer>();
            materials = new Material[renders.Length][];
            for (int i = 0; i < renders.Length; i++)
            {
                materials[i] = renders[i].materials;
            }
        }
    }

    /// <summary>
    /// The speedometer is bound to the current car's Rigidbody again because the car may have been
    /// recreated since Awake.
    /// </summary>
    public void GameStart()
    {
        TouchUIManager.Instance().SetGearInput(AutoMaticState.Forword);
        XQPlugins.XQUmengStatistics.instance.GameAnalytics_StartLevel(GameConfig.Level);
        SpeedoMeterScript speedoMeterScript = speedoMeter.GetComponent<SpeedoMeterScript>();
        speedoMeterScript.playerRigidbody = PlayerCar.GetComponent<Rigidbody>();
        speedoMeter.gameObject.SetActive(true);

        // On first login the help layer is shown in place of the game layer.
        if (GameSave.instance.m_gameData.BFirstLogin)
        {
            GameUIManager.instance.m_GameLayer.hideLayer();
            GameUIManager.instance.m_GameHelpLayer.showLayer();
        }
        else
        {
            GameUIManager.instance.m_GameLayer.showLayer();
            GameUIManager.instance.m_GameHelpLayer.hideLayer();
        }
    }

    /// <summary>
    /// Reverse of GameContinue: controls off, speedometer hidden.
    /// </summary>
    public void GamePause()
    {
        controlManager.SetControlsActivated(false);
        speedoMeter.gameObject.SetActive(false);
    }
    /// <summary>
    /// True as soon as one wheel touches ground; false only when all wheels are airborne or there
    /// are none.
    /// </summary>
    public bool IsGrounded()
    {
        EVP.VehicleController vehicle = PlayerCar.GetComponent<EVP.VehicleController>();
        for (int i = 0; i < vehicle.wheelData.Length; ++i)
        {
            if (vehicle.wheelData[i].grounded == true)
                return true;
        }
        return false;
    }

    public void GameContinue()
    {
        controlManager.SetControlsActivated(true);
        SpeedoMeterScript speedoMeterScript = speedoMeter.GetComponent<SpeedoMeterScript>();
        speedoMeterScript.playerRigidbody = PlayerCar.GetComponent<Rigidbody>();
        speedoMeter.gameObject.SetActive(true);
    }

    /// <summary>
    /// Drops the recorded frames so a new attempt starts with an empty replay.
    /// </summary>
    public void GameReStart()
    {
        _replay.Clear();
    }

    public void GameOver()
    {
        TouchUIManager.Instance().SetGearInput(AutoMaticState.Length);
        TouchUIManager.Instance().SetBrakeInput(1);
    }


    /// <summary>
    /// Leaves the interior view first, because CarIn belongs to the car about to be destroyed. The
    /// display copy is created at the car's pose before DestroyPlayerCar, since it needs PlayerCar
    /// alive.
    /// </summary>
    public void GameLevelUp()
    {
        if (followCamera.ViewState == ViewState.CARIN)
        {
            ChangeView(ViewState.REAR);
        }

        CreatePlayerCarMode();
        SetPlayerCarModeFollowCamera();

        // Snaps the camera to its new target instead of easing toward it.
        followCamera.HardSetPositionRotation();
        DestroyPlayerCar();

        GameConfig.PlayerState = PlayerState.Pause;
        Instance().GamePause();
    }

    /// <summary>
    /// Needs a child named Projector on the current car.
    /// </summary>
    public void ControlProjector(bool b)
    {
        PlayerCar.Find("Projector").GetComponent<Projector>().enabled = b;
    }

    /// <summary>
    /// Captures one frame from the live scene: car pose, wheel poses, path point states, parking UV
    /// offset, countdown, baluster states and camera distance.
    /// </summary>
    public void SaveCurrentFrameReplayInformation()
    {
        ObjectInfo playerCarBadyInfo;
        playerCarBadyInfo.position = PlayerCar.position;
        playerCarBadyInfo.rotation = PlayerCar.rotation;

        ObjectInfo[] wheelsRotation = GetWheelsRotation();

        // A new array, so the frame never shares the manager's array.
        PathPointState[] pathPointStates = new PathPointState[PathCircleManager.Instance().PathPointStates.Length];
        for (int i = 0; i < pathPointStates.Length; ++i)
        {
            pathPointStates[i] = PathCircleManager.Instance().PathPointStates[i];
        }

        // Stays null in scenes without a BalusterManager; LoadReplayInformation checks the manager
        // the same way.
        BalusterInfo[] balusterInfos = null;
        if (BalusterManager.Instance() != null)
        {
            balusterInfos = BalusterManager.Instance().GetInfo();
        }

        float dis = followCamera.distance;
        // The countdown is stored floored to whole seconds, so 12.7 becomes 12.
        ReplayInformation replayInformation = new ReplayInformation(playerCarBadyInfo,
                                                                wheelsRotation,
                                                                pathPointStates,
                                                                ParkingBorder.offsetShiftY,
                                                                Mathf.FloorToInt(GameUIManager.instance.m_GameLayer.coutdown.Time),
                                                                balusterInfos,
                                                                PathCircleManager.Instance().RotationAngle,
                                                                dis
            );
        _replay.AddReplayInformation(replayInformation);


    }
    /// <summary>
    /// A null frame is ignored. The car pose is applied only while a display copy exists, and the
    /// rest restores path points, parking UV, countdown, balusters and camera distance.
    /// </summary>
    public void LoadReplayInformation(ReplayInformation replayInformation)
    {
        if (replayInformation == null)
        {
            return;
        }

        if (_playerCarMode)
            _playerCarMode.SetReplayInfo(replayInformation);

        PathCircleManager.Instance().ResetPathPointsState(replayInformation.pathPointStates);
        PathCircleManager.Instance().RotationAngle = replayInformation.pathPointRotationAngle;
        ParkingBorder.offsetShiftY = replayInformation.parkingPlaceUV;
        GameUIManager.instance.m_GameLayer.coutdown.Time = replayInformation.gameTime;
        if (BalusterManager.Instance() != null)
        {
            BalusterManager.Instance().SetInfo(replayInformation.balusterInfos);
        }

        followCamera.distance = replayInformation.cameraDis;

    }
    /// <summary>
    /// Returns local poses of each wheel transform in PlayerCarAxles.wheels order, and
    /// PlayerCarMode applies them by the same index.
    /// </summary>
    public ObjectInfo[] GetWheelsRotation()
    {
        ObjectInfo[] wheelsRotation = null;

        int i = 0;
        wheelsRotation = new ObjectInfo[PlayerCarAxles.wheels.Length];
        for (i = 0; i < wheelsRotation.Length; ++i)
        {
            if (i < PlayerCarAxles.wheels.Length)
            {
                wheelsRotation[i].rotation = PlayerCarAxles.wheels[i].wheelTransform.localRotation;

                wheelsRotation[i].position = PlayerCarAxles.wheels[i].wheelTransform.localPosition;
            }
        }
        return wheelsRotation;
    }



    /// <summary>
    /// Picks the prefab by casting currentCar to int and places it at the physics car's current
    /// pose, so PlayerCar must still exist.
    /// </summary>
    public void CreatePlayerCarMode()
    {
        PlayerCarMode = Instantiate(PlayerCarModePerfab[(int)GameSave.instance.currentCar], PlayerCar.position, PlayerCar.rotation) as Transform;
        _playerCarMode = PlayerCarMode.GetComponent<PlayerCarMode>();
    }

    /// <summary>
    /// Destroys the whole hierarchy from the car's root; Unity removes it at the end of the frame.
    /// </summary>
    public void DestroyPlayerCar()
    {
        Destroy(PlayerCar.root.gameObject);
    }

    public void DestroyPlayerCarMode()
    {
        Destroy(PlayerCarMode.gameObject);
    }

    /// <summary>
    /// Each car type has a fixed child path to its body mesh, and any other type logs and returns
    /// null. GetCurrentCarModeRender uses the same paths on the display copy.
    /// </summary>
    public MeshRenderer GetCurrentCarRender()
    {
        if (GameSave.instance.currentCar == CarType.car1)
        {
            return PlayerCar.Find("Body_59/polySurface252").GetComponent<MeshRenderer>();
        }
        else if (GameSave.instance.currentCar == CarType.car2)
        {
            return PlayerCar.Find("Car_42/Car_44/Body_42").GetComponent<MeshRenderer>();
        }
        else if (GameSave.instance.currentCar == CarType.car3)
        {
            return PlayerCar.Find("Body_43").GetComponent<MeshRenderer>();
        }

        Debug.Log("find render error");
        return null;
    }

    public MeshRenderer GetCurrentCarModeRender()
    {
        if (GameSave.instance.currentCar == CarType.car1)
        {
            return PlayerCarMode.Find("Body_59/polySurface252").GetComponent<MeshRenderer>();
        }
        else if (GameSave.instance.currentCar == CarType.car2)
        {
            return PlayerCarMode.Find("Car_42/Car_44/Body_42").GetComponent<MeshRenderer>();
        }
        else if (GameSave.instance.currentCar == CarType.car3)
        {
            return PlayerCarMode.Find("Body_43").GetComponent<MeshRenderer>();
        }

        Debug.Log("find render error");
        return null;
    }


    /// <summary>
    /// If the prefab slot is empty, PlayerCar keeps its previous value.
    /// </summary>
    public void CreatePlayerCar(Vector3 position, Quaternion rotation)
    {
        Debug.Log("current car " + GameSave.instance.currentCar);
        if (playerCarPrefab[(int)GameSave.instance.currentCar])
        {
            PlayerCar = Instantiate(playerCarPrefab[(int)GameSave.instance.currentCar], position, rotation) as Transform;
        }
        if (PlayerCar)
        {
            // Unity treats a destroyed CarIn as false, so once the old car is destroyed the new
            // car's CarIn is found again.
            if (!CarIn)
                CarIn = PlayerCar.Find("CarIn");
            PlayerCar.gameObject.AddComponent<PlayerCarCollision>();

            PlayerCarAxles = PlayerCar.GetComponent<EVP.VehicleController>();
        }
        // The material cache is rebuilt last, for the newly created car.
        SetPlayerCarFollowCamera();
        InitMaterials();
    }


    /// <summary>
    /// Skipped while the camera is missing, and CarIn must already be found. The interior stays
    /// hidden until the CARIN view turns it on.
    /// </summary>
    public void SetPlayerCarFollowCamera()
    {
        if (followCamera)
        {
            followCamera.SetCurrentTarget(PlayerCar);
            followCamera.SetControllers(PlayerController);
            followCamera.SetCarInPoint(CarIn.Find("CarInPoint"));
            followCamera.distMinLimit = cameraMinDis;
            followCamera.distMaxLimit = cameraMaxDis;
            CarIn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Swaps the camera's culling from exterior to interior layers and turns off the first camera
    /// under ProFlareSetup; SetCarOutState does the opposite.
    /// </summary>
    public void SetCarInState()
    {
        ChangeView(ViewState.CARIN);

        followCamera.AddMaskLayer(1 << LayerMask.NameToLayer("CarIn"));
        followCamera.SubMaskLayer(1 << LayerMask.NameToLayer("CarOut"));

        GameObject goFlare = GameObject.Find("ProFlareSetup");
        if (goFlare)
        {
            Camera flareCamera = goFlare.GetComponentInChildren<Camera>();
            if (flareCamera)
            {
                flareCamera.enabled = false;
            }
        }
    }

    public ViewState getCameraState()
    {
        return followCamera.ViewState;
    }

    public void SetCarOutState()
    {
        ChangeView(ViewState.FREE);
        followCamera.AddMaskLayer(1 << LayerMask.NameToLayer("CarOut"));
        followCamera.SubMaskLayer(1 << LayerMask.NameToLayer("CarIn"));

        GameObject goFlare = GameObject.Find("ProFlareSetup");
        if (goFlare)
        {
            Camera flareCamera = goFlare.GetComponentInChildren<Camera>();
            if (flareCamera)
            {
                flareCamera.enabled = true;
            }
        }
    }
    /// <summary>
    /// Points the camera at the display copy and forces the FREE view.
    /// </summary>
    public void SetPlayerCarModeFollowCamera()
    {
        followCamera.SetCurrentTarget(PlayerCarMode);
        followCamera.distMinLimit = cameraMinDis;
        followCamera.distMaxLimit = cameraMaxDis;
        ChangeView(ViewState.FREE);
    }

    /// <summary>
    /// Toggles between Car and Fly and then calls InitPlayerByControlMode; the overload below only
    /// sets the mode.
    /// </summary>
    public void ChangeControlMode()
    {
        if (GameConfig.PlayerControlMode == ControlMode.Car)
        {
            GameConfig.PlayerControlMode = ControlMode.Fly;
        }
        else
        {
            GameConfig.PlayerControlMode = ControlMode.Car;
        }
        InitPlayerByControlMode();
    }

    /// <summary>
    /// Forwards only while the camera is in the Ground view.
    /// </summary>
    public void OverGroundState()
    {
        if (followCamera.ViewState == ViewState.Ground)
        {
            followCamera.OverGroundState();
        }
    }

    void InitPlayerByControlMode()
    {
    }

    public void ChangeControlMode(ControlMode mode)
    {
        if (GameConfig.PlayerControlMode != mode)
        {
            GameConfig.PlayerControlMode = mode;
        }
    }




    /// <summary>
    /// Order matters here. Car scripts are disabled and the replay started while PlayerCar still
    /// exists, and the view leaves CARIN before the car goes. The display copy is posed from the
    /// last recorded frame, and PlayerState becomes Replay so FixedUpdate stops recording.
    /// </summary>
    public void LaunchReplay()
    {
        SetReplay(true);

        if (followCamera.ViewState == ViewState.CARIN)
        {
            ChangeView(ViewState.REAR);
        }

        CreatePlayerCarMode();
        SetPlayerCarModeFollowCamera();

        DestroyPlayerCar();

        proFlareBatch.ForceRefresh();

        ResetControllers();

        LoadReplayInformation(_replay.GetTheLastFrameInformation());

        GameConfig.PlayerState = PlayerState.Replay;

        controlManager.ResetControlValue();
    }

    public void ResetControllers()
    {
        TouchUIManager.Instance().SetBrakeInput(0);
        TouchUIManager.Instance().SetThrottleInput(0);
    }

    /// <summary>
    /// Builds a physics car at the display copy's pose before destroying the copy. It resets
    /// progress to 0 and re-enables the new car's scripts through SetReplay(false).
    /// </summary>
    public void EndReplay()
    {
        PlayerCarTriggers.CurrentProgress = 0;
        CreatePlayerCar(PlayerCarMode.position, PlayerCarMode.rotation);
        DestroyPlayerCarMode();
        proFlareBatch.ForceRefresh();
        SetPlayerCarFollowCamera();
        SetReplay(false);
    }

    /// <summary>
    /// GetComponents covers only the car's own object, not its children.
    /// </summary>
    public void SetReplay(bool isOpen)
    {
        MonoBehaviour[] monobehaviors = PlayerCar.GetComponents<MonoBehaviour>();

        for (int i = 0; i < monobehaviors.Length; ++i)
        {
            monobehaviors[i].enabled = !isOpen;
        }

        if (isOpen)
        {
            _replay.StartReplay();
        }
        else
        {
            _replay.EndReplay();
        }
    }

    /// <summary>
    /// Ignored unless the game is playing and no protection is active. Shows the crash layer when
    /// haveAD reports true, otherwise the fail layer with the game-over sound, and then starts the
    /// replay.
    /// </summary>
    public void OnPlayerCarCrash()
    {
        if (Singleton<GameStateManager>.instance.gameState != GameStateManager.GameState.GamePlaying)
        {
            return;
        }

        if (GameUIManager.instance.m_GameLayer.protection.IsInProtection)
        {
            return;
        }

        Singleton<SoundControl>.instance.PlaySound(SoundEnum.Crash);

        GameConfig.PlayerState = PlayerState.Pause;

        if (XQPlugins.XQVedio.instance.haveAD())
        {
            GameUIManager.instance.m_GameCrashLayer.showLayer();
        }
        else
        {
            GameUIManager.instance.m_GameFailLayer.showLayer();
            Singleton<SoundControl>.instance.PlaySound(SoundEnum.GameOver);
        }
        GameUIManager.instance.m_GameLayer.hideLayer();

        Instance().LaunchReplay();

        Handheld.Vibrate();
    }

    /// <summary>
    /// Raises the camera's lowest pitch to 20.
    /// </summary>
    public void OnPlayerDefeat()
    {
        followCamera.yMinLimit = 20;
    }

    public void OnPlayerCarCollisionExit()
    {
    }

    public void OnPlayerCarCollisionStay()
    {
    }

    /// <summary>
    /// Applies the values set by InitCameraPos and snaps the camera.
    /// </summary>
    public void LoadCameraRotation()
    {

        followCamera.rotationX = CameraX;
        followCamera.rotationY = CameraY;
        followCamera.Distance = cameraDis;
        followCamera.HardSetPositionRotation();
    }

    /// <summary>
    /// Moves the ground point only when the camera is not already in the Ground view.
    /// </summary>
    public void SetGroundPos(Transform pos)
    {
        if (followCamera.ViewState != ViewState.Ground)
        {
            followCamera.SetGroundPos(pos);
        }
    }

    /// <summary>
    /// Does nothing if the view is unchanged. Views without a case, such as Ground, only update
    /// ViewState. TOP uses 1.5 times cameraDis, so 15 gives 22.5.
    /// </summary>
    public void ChangeView(ViewState viewState)
    {
        if (followCamera.ViewState != viewState)
        {
            switch (viewState)
            {
                case ViewState.CARIN:
                    CarIn.gameObject.SetActive(true);
                    followCamera.SetCarInState();
                    break;

                case ViewState.FREE:
                    // The camera leaves CarInPoint before the interior and its mirrors go off.
                    followCamera.transform.parent = null;
                    CarIn.gameObject.SetActive(false);
                    followCamera.SetCarOutState();
                    followCamera.Distance = cameraDis;
                    break;

                case ViewState.FORWARD:
                    followCamera.Distance = cameraDis;
                    CameraToForward();
                    break;

                case ViewState.LEFT:
                    followCamera.Distance = cameraDis;
                    CameraToLeft();
                    break;

                case ViewState.REAR:
                    followCamera.Distance = cameraDis;
                    CameraToBack();
                    break;

                case ViewState.RIGHT:
                    followCamera.Distance = cameraDis;
                    CameraToRight();
                    break;

                case ViewState.TOP:
                    followCamera.Distance = cameraDis * 1.5f;
                    CameraToTop();
                    break;
                default:

                    break;
            }

            followCamera.ViewState = viewState;

            // With isHaveCarInMode, the interior layer is shown for CARIN and the exterior layer
            // for every other view.
            if (isHaveCarInMode)
            {
                if (viewState == ViewState.CARIN)
                {
                    followCamera.SubMaskLayer(1 << LayerMask.NameToLayer("CarOut"));
                    followCamera.AddMaskLayer(1 << LayerMask.NameToLayer("CarIn"));
                }
                else
                {
                    followCamera.AddMaskLayer(1 << LayerMask.NameToLayer("CarOut"));
                    followCamera.SubMaskLayer(1 << LayerMask.NameToLayer("CarIn"));
                }
            }
        }
    }











    /// <summary>
    /// Each side view uses a fixed yaw at pitch 30 (rear 0, left 90, right -90, forward 180) and
    /// detaches the camera from any parent.
    /// </summary>
    private void CameraToLeft()
    {
        followCamera.rotationX = 90;
        followCamera.rotationY = 30;
        followCamera.transform.parent = null;
    }

    private void CameraToRight()
    {
        followCamera.rotationX = -90;
        followCamera.rotationY = 30;
        followCamera.transform.parent = null;
    }

    private void CameraToForward()
    {
        followCamera.rotationX = 180;
        followCamera.rotationY = 30;
        followCamera.transform.parent = null;
    }

    private void CameraToBack()
    {
        followCamera.rotationX = 0;
        followCamera.rotationY = 30;
        followCamera.transform.parent = null;
    }

    /// <summary>
    /// The top view pitches to the camera's upper limit.
    /// </summary>
    private void CameraToTop()
    {
        followCamera.rotationX = 0;
        followCamera.rotationY = followCamera.yMaxLimit;
        followCamera.transform.parent = null;
    }

    private void CameraToCarIn()
    {
        Debug.Log("调用车内镜头~~~~~！！！");
    }

    /// <summary>
    /// Last valid frame index, or -1 when no frames are recorded.
    /// </summary>
    private int getReplayMaxIndex()
    {
        return _replay.CurrentTotalFrame() - 1;
    }
    public ReplayInformation previousFrameInfo()
    {
        return _replay.PreviousFrame();
    }

    public ReplayInformation nextFrameInfo()
    {
        return _replay.NextFrame();
    }

    /// <summary>
    /// Signed forward speed, negative when reversing: velocity (0,0,-5) against forward (0,0,1)
    /// gives -5.
    /// </summary>
    public float getPlayerCarSpeed()
    {
        return Vector3.Dot(PlayerCar.GetComponent<Rigidbody>().velocity, PlayerCar.transform.forward);
    }
    void OnGUI()
    {
    }
}
