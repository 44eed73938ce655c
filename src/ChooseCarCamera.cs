/*
 * Orbits the car-select camera around a target at a chosen yaw, pitch and distance. Update turns
 * the yaw slowly while in AUTO mode, clamps the angles, eases the rotation from its starting
 * angles and places the camera behind the target at a smoothed distance. Distance comes either
 * from pinch gestures alone or from raycasts that pull the camera in front of nearby colliders.
 * EasyTouch swipe and pinch handlers change the angles and distance and switch the mode to HADE,
 * which stops the automatic turn. ReSetCamera snaps back to a fixed view and restores AUTO.
 */
using UnityEngine;

public class ChooseCarCamera : Singleton<ChooseCarCamera>
{

    public Transform target;
    /// <summary>
    /// Yaw offset in degrees, added to the target's own yaw.
    /// </summary>
    public float x;
    /// <summary>
    /// Pitch in degrees, kept between yMinLimit and yMaxLimit.
    /// </summary>
    public float y;
    /// <summary>
    /// Requested orbit distance, kept between distMinLimit and distMaxLimit.
    /// </summary>
    public float distance = 15.0f;
    public float yMinLimit = 5.0f;
    public float yMaxLimit = 85.0f;
    public float distMinLimit = 5f;
    public float distMaxLimit = 50f;
    public float rotationDamping = 3.0f;
    public bool useRay = true;
    public float distDamping = 4.0f;

    private float wantedRotationAnglex;
    private float wantedRotationAngley;

    private float currentRotationAnglex;
    private float currentRotationAngley;

    /// <summary>
    /// dist is the distance after raycasting or clamping, and distTmp eases toward it to give the
    /// distance actually used for placement.
    /// </summary>
    private float dist;
    private float distTmp;
    private float distanceTemp;

    // for ray hit
    public LayerMask isIgnoreColliders;

    /// <summary>
    /// Last swipe position, so each swipe event only applies the movement since the previous one.
    /// </summary>
    private Vector2 ptCache;


    public enum ChoiseCarCameraMode
    {
        AUTO, //自动转 
        HADE,//隐藏
    }

    public ChoiseCarCameraMode _ChoiseCarCameraMode = ChoiseCarCameraMode.AUTO;

    private float autoRotateDamping = 30f;//自动旋转的阻尼
    /// <summary>
    /// Interpolation factor for the rotation ease. It starts at Time.time and grows by
    /// rotationDamping per second.
    /// </summary>
    private float t = 0;
    /// <summary>
    /// Starting yaw and pitch that the rotation ease begins from.
    /// </summary>
    private float angley = 0;
    private float anglex = 0;


    void Awake()
    {
        InitInstance();
    }
    // Use this for initialization
    void Start()
    {
       
        // dist and distTmp are seeded before ReSetCamera, which eases distTmp toward dist.
        dist = distance;
        distTmp = dist;

        // The linecast mask covers only the layers named "Default" and "3D-AD", so colliders on
        // other layers never shorten the distance.
        isIgnoreColliders = (1 << LayerMask.NameToLayer("Default")) | 1 << LayerMask.NameToLayer("3D-AD");

        _ChoiseCarCameraMode = ChoiseCarCameraMode.AUTO;

        // ReSetCamera runs before the camera's Euler angles are read, so the rotation ease starts
        // from the reset pose.
        ReSetCamera();
        t = Time.time;
        angley = transform.eulerAngles.y;
        anglex = transform.eulerAngles.x;

    }

    void Update()
    {
       
        if (_ChoiseCarCameraMode == ChoiseCarCameraMode.AUTO)
        {
            // In AUTO mode the yaw drops by 30 degrees per second.
            x -= autoRotateDamping * Time.deltaTime;
        }

        x = MathTools.ClampAngle(x, -180f, 180f);
        y = MathTools.ClampAngle(y, yMinLimit, yMaxLimit);

        wantedRotationAngley = target.eulerAngles.y + x;
        wantedRotationAnglex = y;

        // Mathf.LerpAngle clamps t to 0..1, so once t reaches 1 the rotation equals the wanted
        // angles and follows them directly. Because t starts at Time.time, it can already be at 1
        // in the first frame.
        t += rotationDamping * Time.deltaTime;
        currentRotationAngley = Mathf.LerpAngle(angley, wantedRotationAngley, t);
        currentRotationAnglex = Mathf.LerpAngle(anglex, wantedRotationAnglex, t);

        if (useRay)
        {
            RayCastSomeThing();
        }
        else
        {
            distance = Mathf.Clamp(distance, distMinLimit, distMaxLimit);
            dist = Mathf.Lerp(dist, distance, distDamping * Time.deltaTime);
        }
        // In the non-ray branch the distance is smoothed twice, once into dist and once into
        // distTmp.
        distTmp = Mathf.Lerp(distTmp, dist, distDamping * Time.deltaTime);
        transform.rotation = Quaternion.Euler(currentRotationAnglex, currentRotationAngley, 0);

        
        // Rotates a point that lies distTmp behind the origin along -Z, then offsets it by the
        // target's position, so the camera looks at the target from distTmp away.
        transform.position = transform.rotation * new Vector3(0.0f, 0.0f, -distTmp) + target.position;
    }

    /// <summary>
    /// Casts from the target toward each of the four near-plane corners and takes the nearest hit.
    /// If that hit is closer than the clamped requested distance, the camera is pulled in to just
    /// past it. Example: distance 15 and a hit at 8 give dist 8.2.
    /// </summary>
    private void RayCastSomeThing()
    {
        float nearestDistance;

        Vector3 point = GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0, 0, GetComponent<Camera>().nearClipPlane));
        float d1 = LineHit(point);
        point = GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0, 1, GetComponent<Camera>().nearClipPlane));
        float d2 = LineHit(point);
        point = GetComponent<Camera>().ViewportToWorldPoint(new Vector3(1, 1, GetComponent<Camera>().nearClipPlane));
        float d3 = LineHit(point);
        point = GetComponent<Camera>().ViewportToWorldPoint(new Vector3(1, 0, GetComponent<Camera>().nearClipPlane));
        float d4 = LineHit(point);
        if (d1 < d2)
        {
            nearestDistance = d1;
        }
        else
        {
            nearestDistance = d2;
        }
        if (d3 < nearestDistance)
        {
            nearestDistance = d3;
        }
        if (d4 < nearestDistance)
        {
            nearestDistance = d4;
        }
        distance = Mathf.Clamp(distance, distMinLimit, distMaxLimit);
        distanceTemp = distance;
        if (nearestDistance < distanceTemp)
        {
            distanceTemp = nearestDistance + 0.2f;
        }
        dist = distanceTemp;
    }

    /// <summary>
    /// Casts a line from the target distMaxLimit units toward the given point and past it. Returns
    /// the distance to the hit, or the current requested distance when nothing is hit, so a clear
    /// line never pulls the camera in.
    /// </summary>
    private float LineHit(Vector3 po)
    {
        float distanceTemp;

        Vector3 tmpvec = target.position;
        Vector3 dir = (target.position - po).normalized;

        tmpvec -= distMaxLimit * dir;
        Debug.DrawLine(target.position, tmpvec, Color.blue);

        RaycastHit hit;
        if (Physics.Linecast(target.position, tmpvec, out hit, isIgnoreColliders))
        {
            distanceTemp = Vector3.Distance(target.position, hit.point);
        }
        else
        {
            distanceTemp = distance;
        }

        return distanceTemp;
    }

    #region Gesture

    /// <summary>
    /// Every handler added here is removed in UnsubscribeEvent, which runs from both OnDisable and
    /// OnDestroy.
    /// </summary>
    private void OnEnable()
    {
        EasyTouch.On_SwipeStart += On_SwipeStart;
        EasyTouch.On_Swipe += On_Swipe;
        EasyTouch.On_SwipeEnd += On_SwipeEnd;

        EasyTouch.On_TouchUp += On_TouchUp;

        EasyTouch.On_PinchIn += On_PinchIn;
        EasyTouch.On_PinchOut += On_PinchOut;
    }

    private void OnDisable()
    {
        UnsubscribeEvent();
    }

    private void OnDestroy()
    {
        UnsubscribeEvent();
    }

    private void UnsubscribeEvent()
    {
        EasyTouch.On_SwipeStart -= On_SwipeStart;
        EasyTouch.On_Swipe -= On_Swipe;
        EasyTouch.On_SwipeEnd -= On_SwipeEnd;
        EasyTouch.On_TouchUp -= On_TouchUp;
        EasyTouch.On_PinchIn -= On_PinchIn;
        EasyTouch.On_PinchOut -= On_PinchOut;
    }

    /// <summary>
    /// Caches the start point so the first swipe delta is measured from it. Any swipe stops the
    /// automatic turn until ReSetCamera.
    /// </summary>
    private void On_SwipeStart(Gesture gesture)
    {

        ptCache = gesture.position;
        if (_ChoiseCarCameraMode == ChoiseCarCameraMode.AUTO)
        {
            _ChoiseCarCameraMode = ChoiseCarCameraMode.HADE;
        }

    }

    private void On_Swipe(Gesture gesture)
    {
        // Ignores swipes while two fingers are down, so a pinch does not also orbit the camera.
        if (EasyTouch.GetTouchCount() == 2) {
            return;
        }
        Vector2 pt = gesture.position;
        // Each pixel of movement is worth 0.3 degrees: 100 px to the right adds 30 to the yaw.
        float yawDelta = (pt.x - ptCache.x) * 0.3f;
      
        float pitchDelta = (pt.y - ptCache.y) * 0.3f;

        x += yawDelta;

        // Subtracted, so dragging upward lowers the pitch.
        y -= pitchDelta;
        ptCache = pt;

    }

    private void On_SwipeEnd(Gesture gesture)
    {

    }

    private void On_TouchUp(Gesture gesture)
    {

    }

    private void On_PinchIn(Gesture gesture)
    {
        if (gesture == null)
        {
            return;
        }
        // The change is pinch delta times frame time, so it depends on frame rate. Pinching in
        // widens the distance, capped at distMaxLimit.
        float spacing = Time.deltaTime * gesture.deltaPinch;
        if (distance + spacing >= distMaxLimit)
        {
            distance = distMaxLimit;
        }
        else
        {
            distance += spacing;
        }
        if (_ChoiseCarCameraMode == ChoiseCarCameraMode.AUTO)
        {
            _ChoiseCarCameraMode = ChoiseCarCameraMode.HADE;
        }
    }

    private void On_PinchOut(Gesture gesture)
    {
        if (gesture == null)
        {
            return;
        }
        // Pinching out narrows the distance, floored at distMinLimit.
        float spacing = Time.deltaTime * gesture.deltaPinch;
        if (distance - spacing <= distMinLimit)
        {
            distance = distMinLimit;
        }
        else
        {
            distance -= spacing;
        }
        if (_ChoiseCarCameraMode == ChoiseCarCameraMode.AUTO)
        {
            _ChoiseCarCameraMode = ChoiseCarCameraMode.HADE;
        }
    }
    #endregion

    /// <summary>
    /// Sets yaw -170 and pitch 30, clamps them and copies them straight into the current angles
    /// without easing. It then sets the distance and pose as Update does and returns the mode to
    /// AUTO. ChooseCar3D calls this whenever the car changes.
    /// </summary>
    public void ReSetCamera()
    {
        x = -170;
        y = 30;

        x = MathTools.ClampAngle(x, -180f, 180f);
        y = MathTools.ClampAngle(y, yMinLimit, yMaxLimit);

        wantedRotationAngley = target.eulerAngles.y + x;
        wantedRotationAnglex = y;
        currentRotationAngley = wantedRotationAngley;
        currentRotationAnglex = wantedRotationAnglex;
        if (useRay)
        {
            RayCastSomeThing();
        }
        else
        {
            distance = Mathf.Clamp(distance, distMinLimit, distMaxLimit);
            dist = Mathf.Lerp(dist, distance, distDamping * Time.deltaTime);
        }
        distTmp = Mathf.Lerp(distTmp, dist, distDamping * Time.deltaTime);
        transform.rotation = Quaternion.Euler(currentRotationAnglex, currentRotationAngley, 0);
        transform.position = transform.rotation * new Vector3(0.0f, 0.0f, -distTmp) + target.position;

        if (_ChoiseCarCameraMode == ChoiseCarCameraMode.HADE)
        {
            _ChoiseCarCameraMode = ChoiseCarCameraMode.AUTO;
        }
    }
}
