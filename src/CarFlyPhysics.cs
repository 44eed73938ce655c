/*
 * In fly mode, each physics step reads lift, throttle and steer from the touch UI, smooths them
 * into forward, vertical and yaw motion of this kinematic body, then sets the hinge limits so the
 * jointed car hangs at a bank angle derived from turn speed and radius. In car mode it only
 * records the position. Switching modes goes through the shared GameConfig mode, and
 * SetCurrentProperties toggles kinematics and clears motion state. SetPlayerCar must run before
 * the car can be banked.
 */
using UnityEngine;

public class CarFlyPhysics 
	: MonoBehaviour 
{
	
		///发动机牵引力
	public float horizontalForce;		
	/// <summary>
	/// Scales smoothed throttle into distance per step: forwardSpeed = forw * topSpeed * 0.05, so
	/// the default 10 at full throttle moves 0.5 units per physics step.
	/// </summary>
	public float topSpeed=10f;

	private HingeJoint hingeJoint;

	public Transform PlayerCar;	
	public Rigidbody playerCarRigidBody;
	public Vector3 vec;
	public Rigidbody rigidBody;
	public float angle=0f; 
	
	// Use this for initialization
	void Start () 
	{
		rigidBody = GetComponent<Rigidbody>();
		hingeJoint = GetComponent<HingeJoint>();
		GetComponent<Renderer>().enabled = false;
		SetCurrentProperties();
		
	}
	
	void FixedUpdate()
	{
		if (GameConfig.PlayerControlMode == ControlMode.Car)
		{
			vec = transform.position;
		}
		else if (GameConfig.PlayerControlMode == ControlMode.Fly)
		{
			GetInputInfo();
			ComputeMove();
			AddForce();
		}
	}
	
	
	private float beforeAndAfterMove = 0;
	private float horizontalRotate = 0;
	private float upAndDown = 0;
	private void GetInputInfo()
	{
		upAndDown = TouchUIManager.Instance().GetFlyInput();
		beforeAndAfterMove = TouchUIManager.Instance().GetThrottleInput();
		horizontalRotate = TouchUIManager.Instance().GetSteerInput();
	}
	
	float rot = 0;
	float forw =0;
	float alti=0;
	float tempUpDown;
	float forwardSpeed=0;
	private void ComputeMove()
	{
		//刹车和后退操作
		{
			float factor = 0;
			float am = 0.03f;
			// Negative throttle acts as a brake: it drops the drive term and cuts retention, e.g.
			// input -1 gives factor -0.03, so forw shrinks by 0.962 per step instead of 0.992;
			// with positive input, steady forw equals the throttle.
			if(TouchUIManager.Instance().GetThrottleInput()<0)
			{
				beforeAndAfterMove = 0;
				factor = am * TouchUIManager.Instance().GetThrottleInput();
			}
			
			forw = forw * (0.992f + factor) + beforeAndAfterMove * 0.008f;
			forwardSpeed = forw * (topSpeed * 0.05f);
			transform.Translate(0,0,forwardSpeed);
		}
		//飞机上升或下降
		{
			tempUpDown = 0.5f*upAndDown;
			// Eases toward 0.5*lift*(1 - 0.8*|forw|): with lift 1 it settles at 0.5 up per step at
			// rest but only 0.1 at full forward speed.
			alti = alti * 0.98f + (tempUpDown + -Mathf.Abs(forw) * 0.8f * tempUpDown) * 0.02f; ;
			transform.Translate( 0,alti,0);
		}
		//水平方向旋转
		{
			// Keeps 90% of the previous yaw each step, so steady rot equals the steer input in
			// degrees per step.
			rot = rot * 0.9f + horizontalRotate * 0.1f;
			transform.Rotate(0,rot,0);
			
		}
		
	}
	JointLimits jointLimits;
	private void AddForce()
	{
		if (playerCarRigidBody)
		{
			ComputeAngle();
		}
	}
	private void ComputeAngle()
	{
		float v, c, r = 0f, mr, mass, angleToRotate = 0f, tempRot=0f;
		// Per-step distance and yaw become per-second speed and degrees per second.
		mr = forwardSpeed * (1 / Time.fixedDeltaTime);
		float wholeR = rot * (1 / Time.fixedDeltaTime);
		mass = playerCarRigidBody.mass;
		v = mr;
		if (wholeR != 0 && v != 0)
		{
			// 360/wholeR is seconds per full circle; times speed gives the circumference, over 2π
			// the radius; c = m*v*v/r is the centripetal force.
			r = 360/wholeR*mr/(2*Mathf.PI);
			c = mass * v * v / r;
		}
		else
		{
			c = 0f;
		}
		
		if (c != 0)
		{
			// With Unity's default downward gravity, y is negative, which flips the sign of the
			// bank angle.
			angleToRotate = Mathf.Atan(c / (mass * Physics.gravity.y));
		}
		else
		{
			angleToRotate = 0;
		}
		angleToRotate = Mathf.Rad2Deg * angleToRotate;
		
		tempRot = playerCarRigidBody.transform.localRotation.eulerAngles.z;

		// The car is held in a two-degree window around the negated half angle.
		angleToRotate= angleToRotate/2;
		jointLimits.min = -angleToRotate - 1;
		jointLimits.max = -angleToRotate + 1;
		jointLimits.bounciness = 0;
		jointLimits.contactDistance = 0f;
		hingeJoint.limits = jointLimits;
	}
	
	
	public void SetLinkCar(Transform _carMode)
	{
		PlayerCar = _carMode;
	}
	
	
	public void ChangePlayerControlMode()
	{
		if (GameConfig.PlayerControlMode == ControlMode.Car)
		{
			GameConfig.PlayerControlMode = ControlMode.Fly;
		}
		else
		{
			GameConfig.PlayerControlMode = ControlMode.Car;
		}
		SetCurrentProperties();
		
	}
	
	
	//根据不同的模式，进行属性切换
	public void SetCurrentProperties()
	{
		if (GameConfig.PlayerControlMode == ControlMode.Car)
		{
			rigidBody.isKinematic = false;
		}
		else
		{
			rigidBody.isKinematic = true;
			forw = 0;
			rot = 0;
			beforeAndAfterMove = 0;
			// Clears pitch but keeps yaw and roll when entering fly mode.
			rigidBody.rotation = Quaternion.Euler(0.0f, rigidBody.rotation.eulerAngles.y, rigidBody.rotation.eulerAngles.z);
		}
	}
	
	private void ComputeRotation(){}
	
	
	public void SetPlayerCar(Transform _playerCar)
	{
		PlayerCar = _playerCar;
		playerCarRigidBody = PlayerCar.GetComponent<Rigidbody>();
		HingeJoint hj = this.GetComponent<HingeJoint>();
		// Places this object 0.3 units above the car with the car's rotation, then joints the car
		// to it.
		transform.position = new Vector3(PlayerCar.position.x, PlayerCar.position.y + 0.3f, PlayerCar.position.z);
		transform.rotation = PlayerCar.rotation;
		hj.connectedAnchor = new Vector3(0, 0.03f, 0);
		hj.connectedBody = PlayerCar.GetComponent<Rigidbody>();
	}
}
