/*
 * Moves the player's flying body by direct transform changes while not in Car mode. Each physics
 * step it reads its axes from keyboard keys, or from the touch manager in Fly mode, and raises or
 * lowers CurEngineForce within 0 to MaxEngineForce. The body counts as airborne once that force
 * passes 30% of maximum. While airborne it eases smoothed forward, side, altitude and yaw values
 * toward the inputs, then translates and rotates the transform by them. OnLevelUp switches to a
 * mode that only winds the force down.
 */
using UnityEngine;
public class HeliPhysics : MonoBehaviour
{
    public float horizontalMove = 0;
    public float beforeAndAfterMove = 0;
    public float upAndDown = 0;
    private float tempUpDown = 0;
    public float horizontalRotate = 0;
    public float bankMaxF = 20;
    public float bankMaxS = 45;
    public float topSpeed = 10;
    public float downSpeed = -0.2f;
    private float MaxEngineForce = 1100;
    /// <summary>
    /// In the Damaged state, Init slows the forced descent and every step replaces the vertical
    /// input with downSpeed.
    /// </summary>
    public enum HeliState
    {
        Normal,
        Damaged
    }
    private float rot = 0;
    private float forw = 0;
    private float alti = 0;
    private float side = 0;
    private float maxX;
    private float minX;
    private float maxZ;
    private float minZ;
    private float maxY;
    private GameObject _NguiObject;
    public HeliState heliState = HeliState.Normal;
    /// <summary>
    /// Kept between 0 and MaxEngineForce (1100); GetEngineForceValue reports it as a ratio from 0
    /// to 1.
    /// </summary>
    public float CurEngineForce = 0;
    private float _angVelocityBoost = 0;
    private float _forceToTakeOff = 0;
    private bool _takeOff = false;
    private Vector3 _lastPos;
    private float engineMotor;
    private Vector3 nVec;
    private float nDistanc;
    void Awake()
    {
    }

    void Start()
    {
    }
    public void Init()
    {
        if (heliState == HeliState.Damaged)
        {
            downSpeed = -0.1f;
        }
    }

    private float doTime = 1;
    private float up_Tmp = 0;
    private float down_Tmp = 0;
    private float before_Tmp = 0;
    private float after_Tmp = 0;
    private float roLeft_Tmp = 0;
    private float roRight_Tmp = 0;
    private bool isLevelUp = false;
    void FixedUpdate()
    {

        if (GameConfig.PlayerControlMode == ControlMode.Car)
            return;

        // After OnLevelUp the force drops by 15% of maximum per second, 165 at 1100, down to 0,
        // and no input or movement is handled.
        if (isLevelUp)
        {
            if (CurEngineForce - Time.deltaTime * (MaxEngineForce * 0.15f) * Mathf.Abs(-1) >= 0)
                CurEngineForce = CurEngineForce - Time.deltaTime * (MaxEngineForce * 0.15f) * Mathf.Abs(-1);
            else
                CurEngineForce = 0;

            return;
        }
           
        // The take-off state comes from the previous step's force measured against 330, which is
        // 30% of 1100.
        _forceToTakeOff = MaxEngineForce * .3f;
        _takeOff = (CurEngineForce > _forceToTakeOff) ? true : false;
        // A slow decay of 0.6 per second, small next to the changes driven by input.
        CurEngineForce += -.6f * Time.deltaTime;

        if (Input.GetKey(KeyCode.J))
        {
            horizontalRotate = -1;
        }
        else if (Input.GetKey(KeyCode.L))
        {
            horizontalRotate = 1;
        }

        // Keys set an axis to plus or minus one, and it goes back to zero once neither key is held
        // (a key-up seen only in a frame without a physics step would be missed).
        if (!Input.GetKey(KeyCode.J) && !Input.GetKey(KeyCode.L))
        {
            horizontalRotate = 0;
        }

        if (Input.GetKey(KeyCode.I))
        {
            beforeAndAfterMove = 1;
        }
        else if (Input.GetKey(KeyCode.K))
        {
            beforeAndAfterMove = -1;
        }

        if (!Input.GetKey(KeyCode.I) && !Input.GetKey(KeyCode.K))
        {
            beforeAndAfterMove = 0;
        }

        if (Input.GetKey(KeyCode.A))
        {
            horizontalMove = -1;
        }
        else if (Input.GetKey(KeyCode.D))
        {
            horizontalMove = 1;
        }

        if (!Input.GetKey(KeyCode.A) && !Input.GetKey(KeyCode.D))
        {
            horizontalMove = 0;
        }


        if (Input.GetKey(KeyCode.W))
        {
            upAndDown = 1;
        }
        else if (Input.GetKey(KeyCode.S))
        {
            upAndDown = -1;
        }

        if (!Input.GetKey(KeyCode.W) && !Input.GetKey(KeyCode.S))
        {
            upAndDown = 0;
        }

        if (Mathf.Abs(upAndDown) < 0.1f)
        {
            upAndDown = 0;
        }

        // In Fly mode the touch controls replace whatever the keys set, while side movement keeps
        // its key value.
        if (GameConfig.PlayerControlMode == ControlMode.Fly)
        {
            upAndDown = TouchUIManager.Instance().GetFlyInput();
            beforeAndAfterMove = TouchUIManager.Instance().GetThrottleInput();
            horizontalRotate = TouchUIManager.Instance().GetSteerInput();
        }

        if (heliState == HeliState.Damaged)
        {
            upAndDown = downSpeed;
        }

        // Hovering in the air raises the force by 1650 per second, for example 33 in a 0.02 second
        // step, until the clamp below holds it at 1100.
        if (upAndDown == 0 && _takeOff)
        {
            if(CurEngineForce <= MaxEngineForce*1.5f)
                CurEngineForce += Time.deltaTime * (MaxEngineForce * 1.5f);
            else
                CurEngineForce -= Time.deltaTime * (MaxEngineForce * 1.5f);
        }

        if (upAndDown > 0)
        {
            // Climbing adds 85% of maximum per second times the input, 935 at full input, while
            // descending below removes 165 per second at full input.
            CurEngineForce += Time.deltaTime * (MaxEngineForce * 0.85f) * Mathf.Abs(upAndDown);

            {
                up_Tmp += Time.deltaTime;

                down_Tmp = 0;


                // Climb time builds up and restarts after doTime seconds, logging once for each
                // second of climbing.
                if (up_Tmp >= doTime)
                {
                    Debug.Log("Move Up Call UI ~~~!!!");

                    up_Tmp = 0;
                }
            }
        }
        else if (upAndDown < 0)
        {
            CurEngineForce -= Time.deltaTime * (MaxEngineForce * 0.15f) * Mathf.Abs(upAndDown);

            // Descending in the air never lets the force fall under 70% of maximum (770), so the
            // body stays above the take-off threshold; on the ground it does not raise the force.
            if (_takeOff && CurEngineForce < MaxEngineForce * 0.7f)
                CurEngineForce = MaxEngineForce * 0.7f;
            {

                up_Tmp = 0;

                down_Tmp += Time.deltaTime;


                if (down_Tmp > doTime)
                {
                    down_Tmp = 0;
                }
            }
        }
        else
        {
        }

        // These timers count how long the forward, back and turn inputs have been held; each
        // restarts after doTime and is zeroed when the opposite input begins.
        if (beforeAndAfterMove > 0)
        {
            {
                before_Tmp += Time.deltaTime;

                after_Tmp = 0;

                if (before_Tmp > doTime)
                {
                    before_Tmp = 0;
                }
            }
        }
        else if (beforeAndAfterMove < 0)
        {
            {
                before_Tmp = 0;

                after_Tmp += Time.deltaTime;


                if (after_Tmp > doTime)
                {
                    after_Tmp = 0;
                }
            }
        }

        if (horizontalRotate > 0)
        {
            {

                roLeft_Tmp = 0;

                roRight_Tmp += Time.deltaTime;

                if (roRight_Tmp > doTime)
                {
                }
            }
        }
        else if (horizontalRotate < 0)
        {
            {
                roLeft_Tmp += Time.deltaTime;

                roRight_Tmp = 0;

                if (roLeft_Tmp > doTime)
                {
                }
            }
        }
        else
        {

        }



        // The clamp keeps the force in the range 0 to 1100, whatever the branches above added.
        if (CurEngineForce <= 0)
        {
            CurEngineForce = 0;
        }

        if (CurEngineForce >= MaxEngineForce)
        {
           CurEngineForce = MaxEngineForce;
        }

        // Only yaw is kept, so pitch and roll are cleared every step.
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);


        if (_takeOff)
        {
            // Each value moves 0.8% toward the forward input per step, so when the input is held
            // at 1 it nears 1, giving up to 0.5 units per step because topSpeed 10 times 0.05 is
            // 0.5. Side movement works the same way with 1%.
            forw = forw * 0.992f + beforeAndAfterMove * 0.008f;
            side = side * 0.99f + horizontalMove * 0.01f;

            transform.Translate(0, 0, forw * (topSpeed * 0.05f));
            transform.Translate(side * (topSpeed * 0.05f), 0, 0);

            if (upAndDown > 0)
            {
                tempUpDown = 0.5f * upAndDown;

                // Climbing makes the Rigidbody kinematic, so physics forces and gravity no longer
                // move it and only these translations do.
                GetComponent<Rigidbody>().isKinematic = true ;
            }
            else if(upAndDown <0)
            {
                tempUpDown = 0.5f * upAndDown;
            }
            else
            {
                tempUpDown = 0;
            }

            // Altitude eases toward tempUpDown times (1 - 0.8 |forw|): at full climb and full
            // forward speed that is 0.5 × 0.2 = 0.1 units per step.
            alti = alti * 0.98f + (tempUpDown + -Mathf.Abs(forw) * 0.8f * tempUpDown) * 0.02f;
            transform.Translate(0, alti, 0);

            // The yaw rate eases 10% per step toward the turn input, so a held key brings it near
            // 1 degree per step.
            rot = rot * 0.9f + horizontalRotate * 0.1f;
            transform.Rotate(0, rot, 0);
        }
    }
    float Interpolate(float from, float to, float factor)
    {
        return Mathf.LerpAngle(from, to, factor * Time.deltaTime);
    }
    public float GetEngineForceValue()
    {
        return CurEngineForce / MaxEngineForce;
    }

    /// <summary>
    /// In this class, once isLevelUp is set it is never cleared.
    /// </summary>
    public void OnLevelUp()
    {
        isLevelUp = true;
    }
}
