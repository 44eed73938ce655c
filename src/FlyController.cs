/*
 * Holds the player's body up while it is not in Car mode, and eases its yaw toward a target angle.
 * In Car mode it only watches the fly input and switches to Fly mode once that input passes 0.2.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlyController : MonoBehaviour {

    private Rigidbody carRigidBody;

    public Transform thrustersFL;
    public Transform thrustersFR;
    public Transform thrustersRL;
    public Transform thrustersRR;

    public Thruster thrusterScriptFL;
    public Thruster thrusterScriptFR;
    public Thruster thrusterScriptRL;
    public Thruster thrusterScriptRR;

    private float currentAngleY;
    private float wantAngleY;

    public float flyFuel = 100f;
    private float rotationSpeed = 30;

    // Use this for initialization
    void Start () {
        carRigidBody = gameObject.GetComponent<Rigidbody>();
        // Overwrites the public Thruster fields with components found on the assigned thruster
        // Transforms.
        thrusterScriptFL = thrustersFL.GetComponent<Thruster>();
        thrusterScriptFR = thrustersFR.GetComponent<Thruster>();
        thrusterScriptRL = thrustersRL.GetComponent<Thruster>();
        thrusterScriptRR = thrustersRR.GetComponent<Thruster>();

        currentAngleY = carRigidBody.rotation.eulerAngles.y;
        wantAngleY = carRigidBody.rotation.eulerAngles.y;
    }
	
	void FixedUpdate () {
        
        if(GameConfig.PlayerControlMode == ControlMode.Car) {
            if(TouchUIManager.Instance().GetFlyInput() > .2f)
                GameConfig.PlayerControlMode = ControlMode.Fly;

            return;
        }
        KeepHeight();

        CarRotate();

        GoFront();


        // Moves a tenth of the remaining gap each step. In this class only Start sets wantAngleY,
        // so the yaw settles on the starting angle, and building the rotation from yaw alone
        // zeroes pitch and roll.
        currentAngleY = Mathf.Lerp(currentAngleY, wantAngleY, .1f);
        carRigidBody.rotation = Quaternion.Euler(0, currentAngleY, 0);
    }

    void KeepHeight()
    {
        // Mass times gravity cancels the body's weight: with mass 1000 and gravity -9.81 that is
        // 9810, and a fly input of 1 adds 40000 more.
        float requiredForce = carRigidBody.mass * -Physics.gravity.y + TouchUIManager.Instance().GetFlyInput() * 40000;
        carRigidBody.AddForce(transform.up * requiredForce);
    }

    void CarRotate()
    {
        
    }

    void GoFront()
    {
        
    }
}
