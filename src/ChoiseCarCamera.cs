/*
 * Orbits this camera around `target` and keeps scenery from blocking the view. Each Update turns
 * the yaw offset `x` and the pitch `y` into a wanted rotation and eases the transform toward it
 * with `LerpAngle`. It then places the camera `distTmp` behind the target. In AUTO mode `x` keeps
 * falling, so the camera spins on its own; any swipe or pinch switches to HADE, which stops that,
 * until `ReSetCamera` restores AUTO. Pinches change `distance`. The value actually used is first
 * cut short by obstacle linecasts (when `useRay` is set) and then smoothed into `distTmp`.
 */
using UnityEngine;

public class ChoiseCarCamera : MonoBehaviour
{
    /// <summary>
    /// 追德的对象
    /// </summary>
    public Transform target = null;
    /// <summary>
    /// 摄像机此刻的角度
    /// </summary>
    public float x = 0.0f;
    /// <summary>
    /// `x` is added to the target's own yaw, while `y` becomes the pitch after being clamped to
    /// `yMinLimit`..`yMaxLimit`; the swipe handlers write both.
    /// </summary>
    public float y = 0.0f;
    /// <summary>
    /// These four are recomputed each frame, and the current pair is read back from the transform,
    /// so the smoothing state really lives on the transform.
    /// </summary>
    private float wantedRotationAnglex = 0.0f;
    private float wantedRotationAngley = 0.0f;
    private float currentRotationAnglex = 0.0f;
    private float currentRotationAngley = 0.0f;
    /// <summary>
    /// 距离追德对象的初始距离
    /// </summary>
    public float distance = 15.0f;

    public float yMinLimit = 5.0f;

    public float yMaxLimit = 85.0f;

    /// <summary>
    /// These limits bound `distance`; `distMaxLimit` is also the length of each obstacle line cast
    /// in `LineHit`.
    /// </summary>
    public float distMinLimit = 5.0f;

    public float distMaxLimit = 50.0f;
    /// <summary>
    /// This value is scaled by `deltaTime` to give a lerp fraction: 3 at 60 fps is about 0.05, so
    /// the camera closes roughly 5% of the remaining angle per frame.
    /// </summary>
    public float rotationDamping = 3.0f;
    public bool useRay = true;
    /// <summary>
    /// 自动移动的缩放
    /// </summary>
    private float dist = 0.0f;
    //放大缩小相机的平滑系数
    public float distDamping = 4.0f;
    /// <summary>
    /// `distTmp` is the distance the camera is placed at and trails `dist`; `distanceTemp` is
    /// scratch space for `RayCastSomeThing`.
    /// </summary>
    private float distTmp = 0.0f;
    private float distanceTemp = 0.0f;
    //自动移动的系数
    private float autoRotateDamping = 30.0f;

    /// <summary>
    /// Set in Awake, so `Instance` stays null until then and points at the last instance that woke.
    /// </summary>
    private static ChoiseCarCamera _instance = null;

    public static ChoiseCarCamera Instance
    {
        get
        {
            return _instance;
        }
    }

    private enum ChoiseCarCameraMode
    {
        AUTO,
        HADE,
    }

    private ChoiseCarCameraMode _ChoiseCarCameraMode;

    /// <summary>
    /// Start overwrites this mask, so a value set in the Inspector has no effect.
    /// </summary>
    public LayerMask isIgnoreColliders;

    void Awake()
    {
        _instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Seeding `dist` and `distTmp` from `distance` stops the first frames from zooming out
        // from zero.
        dist = distance;
        distTmp = dist;
        // Linecasts in `LineHit` only hit colliders on these two layers.
        isIgnoreColliders = (1 << LayerMask.NameToLayer("Default")) | (1 << LayerMask.NameToLayer("3D-AD"));
        _ChoiseCarCameraMode = ChoiseCarCameraMode.AUTO;
    }

    void Update()
    {
        //自动触发
        if (_ChoiseCarCameraMode == ChoiseCarCameraMode.AUTO)
        {
            // At 30 per second and 60 fps, `x` drops by 0.5 each frame.
            x -= this.autoRotateDamping * Time.deltaTime;
        }

        x = MathTools.ClampAngle(this.x, -180, 180);
        this.y = MathTools.ClampAngle(this.y, this.yMinLimit, this.yMaxLimit);
        // Adding the target's yaw makes the orbit relative to the target, so the camera follows it
        // when it turns.
        this.wantedRotationAngley = this.target.eulerAngles.y + x;
        this.wantedRotationAnglex = y;
        this.currentRotationAngley = this.transform.eulerAngles.y;
        this.currentRotationAnglex = this.transform.eulerAngles.x;
        // `LerpAngle` takes the short way around 360, so easing from 350 to 10 moves 20 degrees
        // through 0, not 340.
        this.currentRotationAngley = Mathf.LerpAngle(this.currentRotationAngley, this.wantedRotationAngley, this.rotationDamping * Time.deltaTime);
        this.currentRotationAnglex = Mathf.LerpAngle(this.currentRotationAnglex, this.wantedRotationAnglex, this.rotationDamping * Time.deltaTime);
        // With rays on, `dist` jumps straight to the obstacle-limited value and only the `distTmp`
        // lerp smooths it; without rays, `dist` and `distTmp` are both lerped, which smooths
        // twice.
        if (this.useRay) {
            RayCastSomeThing();
        }
        else
        {
            this.distance = Mathf.Clamp(this.distance, this.distMinLimit, this.distMaxLimit);
            this.dist = Mathf.Lerp(this.dist, this.distance, this.distDamping * Time.deltaTime);
        }
        this.distTmp = Mathf.Lerp(this.distTmp, this.dist, this.distDamping * Time.deltaTime);
        this.transform.rotation = Quaternion.Euler(this.currentRotationAnglex, this.currentRotationAngley, 0.0F);
        // Rotating (0,0,-distTmp) puts the camera distTmp behind the target along the view
        // direction, so a positive pitch lifts it above and looks down.
        this.transform.position = this.transform.rotation * new Vector3(0.0f, 0.0f, -this.distTmp) + this.target.position;
    }

    /// <summary>
    /// 不被遮挡相关
    /// </summary>
    private void RayCastSomeThing()
    {
        var nearestDistance = 0f;
        // Casts from the target toward the four near-plane corners, so an obstacle near any edge
        // of the view shortens the distance, not just one in the centre.
        var view_Left_Bottom_Origin = GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0, 0, GetComponent<Camera>().nearClipPlane));
        var distance2 = LineHit(view_Left_Bottom_Origin);

        var view_Left_Top_Origin = GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0, 1, GetComponent<Camera>().nearClipPlane));
        var distance3 = LineHit(view_Left_Top_Origin);

        var view_Right_Top_Origin = GetComponent<Camera>().ViewportToWorldPoint(new Vector3(1, 1, GetComponent<Camera>().nearClipPlane));
        var distance4 = LineHit(view_Right_Top_Origin);

        var view_Right_Bottom_Origin = GetComponent<Camera>().ViewportToWorldPoint(new Vector3(1, 0, GetComponent<Camera>().nearClipPlane));
        var distance5 = LineHit(view_Right_Bottom_Origin);

        // `nearestDistance` becomes the smallest of the four hit distances.
        if (distance2 < distance3)
        {
            nearestDistance = distance2;
        }
        else
        {
            nearestDistance = distance3;
        }

        if (distance4 < nearestDistance)
        {
            nearestDistance = distance4;
        }

        if (distance5 < nearestDistance)
        {
            nearestDistance = distance5;
        }

        this.distance = Mathf.Clamp(this.distance, this.distMinLimit, this.distMaxLimit);
        this.distanceTemp = this.distance;
        // If an obstacle is closer than the wanted distance, the camera goes 0.2 past the hit: a
        // hit at 8 with distance 15 gives dist 8.2. With no hits, every `LineHit` returns
        // `distance`, so this test fails and `dist` equals `distance`.
        if (nearestDistance < this.distanceTemp)
        {
            this.distanceTemp = nearestDistance + 0.2f;
        }
        this.dist = this.distanceTemp;
    }

    /// <summary>
    /// Returns the distance from the target to the first hit on a line running from the target
    /// through `po` for `distMaxLimit` units, or `distance` when nothing is hit.
    /// </summary>
    float LineHit(Vector3 po)
    {
        var tempPo = this.target.position;
        Vector3 dir = (this.target.position - po).normalized;
        // This gives target + distMaxLimit * (unit vector toward `po`).
        tempPo = tempPo - this.distMaxLimit * dir;
        Debug.DrawLine(this.target.position, tempPo, Color.blue);
        float dis;
        RaycastHit hit;
        if (Physics.Linecast(this.target.position, tempPo, out hit, isIgnoreColliders))
        {
            dis = Vector3.Distance(this.target.position, hit.point);
        }
        else
        {
            dis = this.distance;
        }
        return dis;
    }



    /// <summary>
    /// 订阅事件
    /// </summary>
    void OnEnable()
    {
        // Handlers are added here and removed in both OnDisable and OnDestroy; removing a handler
        // that is not attached from a delegate does nothing.
        EasyTouch.On_SwipeStart += On_SwipeStart;
        EasyTouch.On_Swipe += On_Swipe;
        EasyTouch.On_SwipeEnd += On_SwipeEnd;
        EasyTouch.On_TouchUp += On_TouchUp;
        EasyTouch.On_PinchIn += On_PinchIn;
        EasyTouch.On_PinchOut += On_PinchOut;
    }

    void OnDisable()
    {
        UnsubscribeEvent();
    }

    void OnDestroy()
    {
        UnsubscribeEvent();
    }

    void UnsubscribeEvent()
    {
        EasyTouch.On_SwipeStart -= On_SwipeStart;
        EasyTouch.On_Swipe -= On_Swipe;
        EasyTouch.On_SwipeEnd -= On_SwipeEnd;
        EasyTouch.On_TouchUp -= On_TouchUp;
        EasyTouch.On_PinchIn -= On_PinchIn;
        EasyTouch.On_PinchOut -= On_PinchOut;
    }

    /// <summary>
    /// Holds the last touch position, so each swipe step uses only the movement since the previous
    /// event.
    /// </summary>
    private Vector2 ptCache = Vector2.zero;

    void On_SwipeStart(Gesture gesture)
    {
        // Resetting the anchor makes the first swipe delta zero instead of a jump from an old
        // touch.
        ptCache = gesture.position;
        if (this._ChoiseCarCameraMode == ChoiseCarCameraMode.AUTO)
        {
            this._ChoiseCarCameraMode = ChoiseCarCameraMode.HADE;
        }
    }

    void On_Swipe(Gesture gesture)
    {
        // Two-finger movement is left to the pinch handlers, so it doesn't also rotate the camera.
        if (EasyTouch.GetTouchCount() == 2)
        {
            return;
        }
        Vector2 pt = gesture.position;
        // Each pixel is worth 0.3 degrees: dragging 100 px right adds 30 to `x`, and dragging 50
        // px up lowers `y` by 15.
        float yawDelta = (pt.x - ptCache.x) * 0.3f;
        float pitchDelta = (pt.y - ptCache.y) * 0.3f;
        x += yawDelta;
        y -= pitchDelta;
        ptCache = pt;

    }

    void On_SwipeEnd(Gesture gesture)
    {

    }

    void On_TouchUp(Gesture gesture)
    {

    }

    /// <summary>
    /// A pinch-in moves the camera away by deltaPinch * deltaTime, capped at `distMaxLimit`; for
    /// example, 120 * 0.016 adds 1.92.
    /// </summary>
    void On_PinchIn(Gesture gesture)
    {
        if (gesture == null)
        {
            return;
        }

        float dis = Time.deltaTime * gesture.deltaPinch;
        if (distance + dis >= this.distMaxLimit)
        {
            distance = this.distMaxLimit;
        }
        else
        {
            distance += dis;
        }
        if (this._ChoiseCarCameraMode == ChoiseCarCameraMode.AUTO)
        {
            this._ChoiseCarCameraMode = ChoiseCarCameraMode.HADE;
        }
    }

    /// <summary>
    /// The mirror of pinch-in: it moves the camera closer and stops at `distMinLimit`.
    /// </summary>
    void On_PinchOut(Gesture gesture)
    {
        if (gesture == null)
        {
            return;
        }
        float dis = Time.deltaTime * gesture.deltaPinch;
        if (distance - dis <= this.distMinLimit)
        {
            distance = this.distMinLimit;
        }
        else
        {
            distance -= dis;
        }
        if (this._ChoiseCarCameraMode == ChoiseCarCameraMode.AUTO)
        {
            this._ChoiseCarCameraMode = ChoiseCarCameraMode.HADE;
        }
    }

    /// <summary>
    /// Snaps the orientation to x = -170, y = 30 in one call. It does this by setting the current
    /// angles equal to the wanted ones, so no rotation easing happens; the distance still takes one
    /// lerp step. It needs `target` to be set.
    /// </summary>
    public void ReSetCamera()
    {
        this.x = -170f;
        this.y = 30f;
        x = MathTools.ClampAngle(this.x, -180, 180);
        y = MathTools.ClampAngle(this.y, this.yMinLimit, this.yMaxLimit);
        this.wantedRotationAngley = this.target.eulerAngles.y + x;
        this.wantedRotationAnglex = y;
        this.currentRotationAngley = this.wantedRotationAngley;
        this.currentRotationAnglex = this.wantedRotationAnglex;
        
        
        if (this.useRay) {
            RayCastSomeThing();
        }
        else
        {
            this.distance = Mathf.Clamp(this.distance, this.distMinLimit, this.distMaxLimit);
            this.dist = Mathf.Lerp(this.dist, this.distance, this.distDamping * Time.deltaTime);
        }
        this.distTmp = Mathf.Lerp(this.distTmp, this.dist, this.distDamping * Time.deltaTime);
        this.transform.rotation = Quaternion.Euler(this.currentRotationAnglex, this.currentRotationAngley, 0.0F);
        this.transform.position = this.transform.rotation * new Vector3(0.0f, 0.0f, -this.distTmp) + this.target.position;
        // Returns to AUTO, so the automatic spin resumes from the reset angle.
        if (this._ChoiseCarCameraMode == ChoiseCarCameraMode.HADE)
        {
            this._ChoiseCarCameraMode = ChoiseCarCameraMode.AUTO;
        }
    }

}
