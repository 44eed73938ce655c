/*
 * Tilts the thruster's mesh child each physics step by the average of throttle and steer, and
 * hands control back to Car mode when the thruster touches the Ground layer.
 */
using UnityEngine;

public class Thruster : MonoBehaviour {

    private Vector3 pos;
    private Vector3 thrusterVelo;
    private float tilt;
    private float throttleTmp;

    private Transform child;
    public float x;
    public float y;
    public float z;
    private float maxAngle = 30f;
    private float maxForce = 2000f;

    // Use this for initialization
    void Start () {

        child = transform.Find("ThrusterMesh");
    }

    // Update is called once per frame

    void Update () {
    }

    void ChildRotation(float steer)
    {
        child.localRotation = Quaternion.Euler(maxAngle * steer, 0, 0);
    }

    void FixedUpdate()
    {
        float steer = TouchUIManager.Instance().GetSteerInput();
        float throttle = TouchUIManager.Instance().GetThrottleInput();
        // In reverse the throttle is negated, so a pedal pushed forward tilts the mesh backward.
        if (TouchUIManager.Instance().getGearInput() == AutoMaticState.Back)
            throttle = -throttle;

        throttleTmp = throttle;
        // Inputs in -1..1 give a tilt in -1..1, up to 30 degrees; throttle 1 with steer 0 gives
        // 0.5, which is 15 degrees.
        tilt = (throttleTmp + steer) * .5f;

        ChildRotation(tilt);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Ground"))
        {
            Player.Instance().ChangeControlMode(ControlMode.Car);
        }
    }
}
