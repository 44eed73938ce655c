/*
 * Collects every touch control of the driving screen and gives the rest of the game one place to
 * read and set steering, throttle, brake, gear and fly input. Awake stores the instance and finds
 * the controls by child name, so Instance() returns null before then. The getters return keyboard
 * values while a key flag is set, and otherwise read the control that matches the current steering
 * mode. Update polls PlayerControlConfig for layout or mode changes and polls the keyboard.
 */
using UnityEngine;

public class TouchUIManager : MonoBehaviour {

    private static TouchUIManager _instance=null;

    MyCarWheel carWheel;
    HandDragTurn steerButtons;
    TiltInput tiltInput;
    MyCarGear carGear;
    MyCarBrake carBrake;
    MyCarPadel carPadel ;
    HandDrag flyHand;
    HandDrag throttleDrag;
    bool startEngineInput = false;

    private float SteerButtonOffset = 0.4f;

    /// <summary>
    /// Holds the last TouchUIManager whose Awake ran, and is null until one has.
    /// </summary>
    public static TouchUIManager Instance()
    { 
        return _instance;
    }

    public bool StartEngineInput
    {
        get
        { 
            return startEngineInput;
        }
        set
        { 
            startEngineInput = value;
        }
    }
    /// <summary>
    /// Set in Update while a key is held; while a flag is true, the matching getter returns the
    /// keyboard value instead of the touch control's value.
    /// </summary>
    bool IsSteerKeyInput = false;
    bool IsThrottleKeyInput = false;
    bool IsBrakeKeyInput = false;
    float throttle = 0;
    float steer = 0;
    float brake = 0;
    public float GetSteerInput()
    {
        if (IsSteerKeyInput)
        {
            return steer;
        }
        else {
            // Steering comes from the control of the current mode, which is buttons, tilt or
            // wheel; any other mode reads as 0.
            switch (playerControlMode)
            {
                case PlayerControlMode.BUTTONS:
                    return steerButtons.OutputValue;
                case PlayerControlMode.TILT:
                    return tiltInput.OutputValue;
                case PlayerControlMode.WHEEL:
                    return carWheel.OutputValue;
                default:
                    return 0;
            }
        }
    }
    public void SetSteerInput(float v)
    {
        // Writes only to the control of the current mode, so the other steering controls keep
        // their values.
        switch (playerControlMode)
        {
            case PlayerControlMode.BUTTONS:
                steerButtons.OutputValue = v;
                break;
            case PlayerControlMode.TILT:
                tiltInput.OutputValue = v;
                break;
            case PlayerControlMode.WHEEL:
                carWheel.OutputValue = v;
                break;
            default:
                break;
        }

    }
    /// <summary>
    /// The brake is left at 0.05, not 0, so getBrakeInput reads 0.05 after a reset unless Space is
    /// held.
    /// </summary>
    public void Reset()
    {
        StartEngineInput = false;
        SetSteerInput(0);
        SetBrakeInput(.05f);
        SetThrottleInput(0);
    }

    public float GetThrottleInput()
    {
        if (IsThrottleKeyInput)
        {
            return throttle;
        }
        else {
            return carPadel.OutputValue;
        }
    }

    public void SetThrottleInput(float v)
    {

        carPadel.OutputValue = v;
    }

    /// <summary>
    /// Fly input has no keyboard override and always reads the fly hand control.
    /// </summary>
    public float GetFlyInput()
    {
        return flyHand.OutputValue;
    }

    public void SetFlyInput(float v)
    {
        flyHand.OutputValue = v;
    }

    public void SetGearInput(AutoMaticState s)
    {
        carGear.OutputValue=s;
    }

    public AutoMaticState getGearInput()
    {
        return carGear.OutputValue;
    }

    public float getBrakeInput()
    {
        if (IsBrakeKeyInput)
        {
            return brake;
        }
        else {
            return carBrake.OutputValue;
        }
    }

    public void SetBrakeInput(float v)
    {
        carBrake.OutputValue=v;
    }
    
    PlayerControlDirection playerControlDirectionTemp;
    PlayerControlMode playerControlMode;
    /// <summary>
    /// Every child named below must exist with its component or Awake throws; the current direction
    /// and mode are cached so Update can detect changes.
    /// </summary>
    void Awake()
    {
        _instance = this;
        carWheel = transform.Find("MyCarWheel").GetComponent<MyCarWheel>();
        carGear = transform.Find("MyCarGear").GetComponent<MyCarGear>();
        carBrake = transform.Find("MyCarBrake").GetComponent<MyCarBrake>();
        carPadel = transform.Find("MyCarPadel").GetComponent<MyCarPadel>();
        steerButtons = transform.Find("MyCarSteerButton").GetComponent<HandDragTurn>();
        tiltInput = transform.Find("MyCarTiltController").GetComponent<TiltInput>();
        flyHand = transform.Find("FlyHand").GetComponent<HandDrag>();
        throttleDrag = transform.Find("MoveHand").GetComponent<HandDrag>();

        playerControlDirectionTemp = PlayerControlConfig.playerControlDirection;
        playerControlMode = PlayerControlConfig.playerControlMode;
    }


    // Use this for initialization
    void Start()
    {
        // Applies the cached mode's show and hide settings and lays out all the controls once at
        // start.
        ResetControls();
        tempDpi = MathTools.dpi;
    }
    public void SetWheelControlShow(bool b) {
        carWheel.IsEnable = b;
    }
    public void SetSteerButtonsShow(bool b)
    {
        steerButtons.IsEnable = b;
    }

    public void SetGearShow(bool b)
    {
        carGear.IsEnable = b;
    }

    public void SetBrakeShow(bool b)
    {
        carBrake.IsEnable = b;
    }

    public void SetPadelShow(bool b)
    {
        carPadel.IsEnable = b;
    }

    public void SetTiltVisible(bool b)
    {
        tiltInput.IsEnable = b;
    }

    public void SetFlyHandVisible(bool b)
    {
        flyHand.IsEnable = b;
    }

    public void SetThrottleDragVisible(bool b)
    {
        throttleDrag.IsEnable = b;
    }

    /// <summary>
    /// Asks each listed touch control to recompute its screen rectangle; the tilt input is not
    /// among them.
    /// </summary>
    void ResetControlsDirection()
    {
        carWheel.setRect();
        steerButtons.SetRect();
        carBrake.setRect();
        carPadel.setRect();
        carGear.setRect();
        flyHand.SetRect();
        throttleDrag.SetRect();
    }

    /// <summary>
    /// All three modes show the gear, brake and pedal and hide the fly hand and throttle drag; only
    /// the steering control differs. Any other mode changes no visibility but still re-lays the
    /// controls.
    /// </summary>
    public void ResetControlMode()
    {
        switch (playerControlMode)
        {
            case PlayerControlMode.BUTTONS:
                SetWheelControlShow(false);
                SetSteerButtonsShow(true);
                SetTiltVisible(false);
                SetGearShow(true);
                SetBrakeShow(true);
                SetPadelShow(true);
                SetFlyHandVisible(false);
                SetThrottleDragVisible(false);
                break;
            case PlayerControlMode.TILT:
                SetWheelControlShow(false);
                SetSteerButtonsShow(false);
                SetTiltVisible(true);
                SetGearShow(true);
                SetBrakeShow(true);
                SetPadelShow(true);
                SetFlyHandVisible(false);
                SetThrottleDragVisible(false);
                break;
            case PlayerControlMode.WHEEL:
                SetWheelControlShow(true);
                SetSteerButtonsShow(false);
                SetTiltVisible(false);
                SetGearShow(true);
                SetBrakeShow(true);
                SetPadelShow(true);
                SetFlyHandVisible(false);
                SetThrottleDragVisible(false);
                break;
            default:
                break;
        }
        ResetControlsDirection();
    }

    public void SetControlsActivated(bool b)
    {
        carWheel.isActivated = b;
        steerButtons.isActivated = b;
        carBrake.isActivated = b;
        carPadel.isActivated = b;
        carGear.isActivated = b;
        flyHand.isActivated = b;
        throttleDrag.isActivated = b;
    }

    float tempDpi;

    void Update()
    {
        // A change to the configured direction re-lays the controls, and a mode change also shows
        // and hides them through ResetControlMode.
        if (playerControlDirectionTemp != PlayerControlConfig.playerControlDirection) { 
            playerControlDirectionTemp = PlayerControlConfig.playerControlDirection;
            ResetControlsDirection();
        }
        if (playerControlMode != PlayerControlConfig.playerControlMode) { 
            playerControlMode = PlayerControlConfig.playerControlMode;
            ResetControlMode();
        }
        // W/Up and S/Down both give throttle 1, and direction comes from the gear, which S or Down
        // sets to Back and W or Up sets to Forword. S wins when both are held.
        if (Input.GetKey(KeyCode.S)
            || Input.GetKey(KeyCode.DownArrow)
            || Input.GetKey(KeyCode.W)
            || Input.GetKey(KeyCode.UpArrow))
        {
            if (Input.GetKey(KeyCode.S)
                || Input.GetKey(KeyCode.DownArrow))
            {
                // The gear is written straight to the control, so it stays in Back after the key
                // is released.
                if(Instance().getGearInput() != AutoMaticState.Back)
                    carGear.OutputValue = AutoMaticState.Back;
                IsThrottleKeyInput = true;
                throttle = 1;
            }
            else
            {
                if(getGearInput() != AutoMaticState.Forword)
                    carGear.OutputValue = AutoMaticState.Forword;
                IsThrottleKeyInput = true;
                throttle = 1;
            }
        }
        else
        {
            // Releasing the keys only switches the getter back to the touch value; the stored
            // keyboard value is kept.
            IsThrottleKeyInput = false;
        }

        // Left wins over right when both are held, so A with D gives a steer of -1.
        if (Input.GetKey(KeyCode.A)
            || Input.GetKey(KeyCode.D)
            || Input.GetKey(KeyCode.LeftArrow)
            || Input.GetKey(KeyCode.RightArrow))
        {
            IsSteerKeyInput = true;
            if (Input.GetKey(KeyCode.A)
                || Input.GetKey(KeyCode.LeftArrow))
            {
                IsBrakeKeyInput = true;
                steer = -1;
            }
            else
            {
                IsBrakeKeyInput = true;
                steer = 1;
            }
        }
        else
        {
            IsSteerKeyInput = false;
        }
        // This check runs last, so the brake key flag ends each frame true only while Space is
        // held, whatever the steering keys set above.
        if (Input.GetKey(KeyCode.Space))
        {
            IsBrakeKeyInput = true;
            brake = 1;
        }
        else
        {
            IsBrakeKeyInput = false;
        }

    }

    /// <summary>
    /// Only re-applies the mode layout; values are reset by Reset and drag state by
    /// ResetControlValue.
    /// </summary>
    public void ResetControls()
    {
        ResetControlMode();
    }
    //Reset Controls by Reset Controls value
    public void ResetControlValue()
    {

        // Drops any drag in progress on each listed touch control and sets its finger index to -1,
        // leaving the output values as they are.
        carWheel.isDraged = false;
        carWheel.wheelIndex = -1;

        carGear.isDraged = false;
        carGear.gearFingerIndex = -1;

        carBrake.isDraged = false;
        carBrake.brakeFingerIndex = -1;

        carPadel.isDraged = false;
        carPadel.padelFingerIndex = -1;


        steerButtons.isDraged = false ;
        steerButtons.FingerIndex = -1;

        flyHand.isDraged = false;
        flyHand.FingerIndex = -1;

        throttleDrag.isDraged = false;
        throttleDrag.FingerIndex = -1;
    }
}
