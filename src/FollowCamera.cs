/*
 * Drives the player camera in three behaviours chosen by ViewState: an orbit around the target
 * with damped rotation and a raycast pull-in against obstacles, an in-car view parented to a seat
 * point with limited look-around, and a ground view parented to a fixed point that only looks at
 * the target. EasyTouch swipes and pinches change orbit angles, in-car look offsets and distance,
 * ignoring fingers already held by the on-screen controls given through SetControllers. Update
 * eases look offsets, detects landing and runs a short viewport shake, while FixedUpdate places
 * the camera. tempRX and tempRY keep orbit angles while in ground or in-car view so they can be
 * restored.
 */
using UnityEngine;

/// <summary>
/// FixedUpdate gives distinct behaviour only to CARIN and Ground; every other value takes the orbit
/// path.
/// </summary>
public enum ViewState
{
	FREE=0,
	FORWARD=1,
	REAR=2,
	LEFT=3,
	RIGHT=4,
	TOP=5,
    Ground,
	CARIN
}

public class FollowCamera : MonoBehaviour
{
	//需要跟随的物体
	public Transform CurrentTarget;
	//距离
	public float distance = 15.0f;
	//正上方限制
	public float yMaxLimit = 85f;
	//正上方限制
	public float yMinLimit;
	//距离限制
	public float distMinLimit = 10f;
	//距离限制
	public float distMaxLimit = 40f;
	/// <summary>
	/// Lerp rate per second used to ease the current distance toward the wanted one.
	/// </summary>
	public float distDamping = 4f;
	//旋转限制(阻尼)，越大越灵敏
	public float rotationDamping = 3f;
	public bool useRay=true;

	ViewState viewState = ViewState.FREE;

	//旋转角度
	public float rotationX=0;
	public float rotationY=0;
	public float rotationZ=0;

	Transform CarInCameraPos;
	public float carInX=0;
	public float carInY=0;
	public float carInZ=0;
	bool carInSwipping=false;
	public float offRoadDis = 5f;
	public float onRoadDis = 7f;
	public bool bOnRoad = true;

	//距离
	float distanceTemp = 0.0f;
	int fIndex = -1;
	Vector2 ptCache;
	public static bool isshakeCamera = false;
	private float shakeDelta = 0.01f;
	public LayerMask isChackColliders;

	// Use this for initialization
	void Start()
	{
		dist = distance;
		distanceTemp = distance;
		// Obstacle layers for LineHit.
		isChackColliders = (1 << LayerMask.NameToLayer("Default") | 1 << LayerMask.NameToLayer("Retract") | 1 << LayerMask.NameToLayer("Ground"));
		ViewState = ViewState.FREE;
	}


	public float Distance
	{
		get{ return distance;}
		set{ distance=value; }
	}

	public ViewState ViewState
	{
		get{ return viewState;}
		// The near plane depends on the view; code that writes viewState directly, as SetGroundPos
		// does, leaves it unchanged.
		set{ 
			if(value == ViewState.CARIN )
			{
				gameObject.GetComponent<Camera>().nearClipPlane = 0.1f;
			}
			else
			{
				gameObject.GetComponent<Camera>().nearClipPlane = 0.3f;	
			}
			viewState=value; 
		}
	}

	public void SetCarInPoint(Transform carinPoint)
	{
		CarInCameraPos=carinPoint;
	}

	private float pos=-1f;
	float shakeTime,frameTime;
	public void ShakeCamera()
	{
		InitShake();
		isshakeCamera = true;
	}
	public void InitShake()
	{
		// Restores the full-screen viewport and stops shaking; the next shake lasts 0.5 seconds
		// with a 0.01 offset.
		gameObject.GetComponent<Camera>().rect = new Rect(0,0,1,1);
		isshakeCamera = false;
		shakeTime = 0.5f;
		frameTime = 0.03f;
		shakeDelta = 0.01f;
	}

	public void AddMaskLayer(int index)
	{
		// index is a bit mask, not a layer number: OR adds its bits, AND NOT removes them.
		gameObject.GetComponent<Camera>().cullingMask |= index ;
	}
	public void SubMaskLayer(int index)
	{
		gameObject.GetComponent<Camera>().cullingMask &= ~index ;
	}
	
	float wantedRotationAngleX;
	float wantedRotationAngleY;
	float wantedRotationAngleZ;
	float currentRotationAngleX;
	float currentRotationAngleY;
	float currentRotationAngleZ;

	float dist;

	public HandDragTurn steerButton;
	public MyCarWheel myCarWheel;
	public MyCarBrake myCarBrake;
	public MyCarGear myCarGear;
	public MyCarPadel myCarPadel;
	public HandDrag handDrag;
	public HandDrag moveDrag;


	public void SetControllers(Transform controllers)
	{
		//以下是方向，油门，挡位控制组件赋值
		steerButton = controllers.Find("MyCarSteerButton").GetComponent<HandDragTurn>();
		myCarWheel = controllers.Find("MyCarWheel").GetComponent<MyCarWheel>();
		myCarBrake = controllers.Find("MyCarBrake").GetComponent<MyCarBrake>();
		myCarGear = controllers.Find("MyCarGear").GetComponent<MyCarGear>();
		myCarPadel = controllers.Find("MyCarPadel").GetComponent<MyCarPadel>();
		handDrag = controllers.Find("FlyHand").GetComponent<HandDrag>();
		moveDrag = controllers.Find("MoveHand").GetComponent<HandDrag>();
	}


	public void SetCarOutState()
	{
		// Saved orbit angles are restored only when leaving the ground or in-car view.
		if(viewState==ViewState.Ground||viewState==ViewState.CARIN)
		{
			rotationX = tempRX;
			rotationY = tempRY;
			HardSetPositionRotation();
		}
	}

	public void ChangeCameraDis()
	{
		if(Singleton<GameStateManager>.instance.gameState == GameStateManager.GameState.GamePlaying)
		{
			if(GameUIManager.instance.m_GameRePlayLayer.bReplay)
			{
				return;
			}
			// Fires when the player is grounded while bOnRoad is false, then sets the latch so it
			// does not repeat until bOnRoad is cleared again.
			if (Player.Instance ().IsGrounded ()&&!bOnRoad)
			{
				bOnRoad = true;
				Singleton<SoundControl>.instance.PlaySound(SoundEnum.TireImpact);
				ShakeCamera();
				Distance = onRoadDis;
			}
		}
		
	}
	
	void OnEnable()
	{
		// Handlers are added on enable and removed on both disable and destroy; removing an absent
		// handler from a C# event does nothing.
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
	

	void On_SwipeStart( Gesture gesture)
	{
		if(Singleton<GameStateManager>.instance.gameState != GameStateManager.GameState.GamePlaying)
		{
			return;
		}
		if(gesture==null)return;
		// Fingers owned by on-screen controls never start a camera swipe; SetControllers must have
		// filled these fields first.
		if (gesture.fingerIndex == myCarWheel.wheelIndex || gesture.fingerIndex == myCarGear.gearFingerIndex || gesture.fingerIndex == myCarBrake.brakeFingerIndex || gesture.fingerIndex == myCarPadel.padelFingerIndex 
		    || gesture.fingerIndex == steerButton.FingerIndex || gesture.fingerIndex == handDrag.FingerIndex || gesture.fingerIndex == moveDrag.FingerIndex) 
		{
			return;	
		}
		
		if (ViewState == ViewState.CARIN) 
		{
			carInSwipping=true;
		} 
		else 
		{
			carInSwipping=false;
		}
		// Only this finger will rotate the camera until the swipe ends or it lifts.
		fIndex = gesture.fingerIndex;

		ptCache = gesture.position;
	}
	
	void On_Swipe( Gesture gesture)
	{
		if(Singleton<GameStateManager>.instance.gameState != GameStateManager.GameState.GamePlaying)
		{
			return;
		}
		
		if(gesture==null)return;

		if (gesture.fingerIndex != fIndex) {
			return;	
		}
		
		// With two touches the swipe continues only if some control is being dragged, so two free
		// fingers are left to the pinch handlers.
		if(gesture.touchCount==2)
		{
			if (!(myCarWheel.isDraged || myCarGear.isDraged || myCarBrake.isDraged || myCarPadel.isDraged 
			    || steerButton.isDraged || handDrag.isDraged || moveDrag.isDraged)) 
			{
				return;	
			}
		}
		
		if (fIndex == gesture.fingerIndex)  
		{
			// 0.3 degrees per pixel: a 100-pixel drag turns 30 degrees; dragging up lowers the
			// pitch.
			float x = (gesture.position.x - ptCache.x) * 0.3f;
			float y = (gesture.position.y - ptCache.y) * 0.3f;

			if (ViewState == ViewState.FREE) 
			{
				rotationX += x;
				rotationY -= y;
				carInSwipping=false;
			}
			else if(ViewState == ViewState.CARIN)
			{
				carInX += x;
				carInY -= y;
				carInSwipping=true;
			}
			else
			{
				// A swipe in any other view, ground included, switches to the free orbit.
				ViewState = ViewState.FREE;
			}	
			
			ptCache = gesture.position;
		}
	}
	
	Transform GroundCameraPos;
	public void SetGroundPos(Transform pos)
	{
		GroundCameraPos=pos;
		transform.parent=GroundCameraPos;
		transform.localPosition = Vector3.zero;

		// viewState is already Ground when the check runs, so the current orbit angles are saved.
		lastState = viewState;
		viewState=ViewState.Ground;
		if(ViewState != ViewState.CARIN)
		{
			tempRX = rotationX;
			tempRY = rotationY;
		}
	}
	
	ViewState lastState;
	public void OverGroundState()
	{
		// Returns to the view active before ground view: in-car is re-entered, otherwise the saved
		// orbit is snapped into place.
		viewState = lastState;
		if(viewState == ViewState.CARIN)
		{
			SetCarInState();
		}
		else
		{
			rotationX = tempRX;
			rotationY = tempRY;
			HardSetPositionRotation();
		}
	}
	
	void On_SwipeEnd( Gesture gesture)
	{
		if(Singleton<GameStateManager>.instance.gameState != GameStateManager.GameState.GamePlaying)
		{
			return;
		}
		if(gesture==null)return;
		fIndex = -1;
		carInSwipping=false;
	}
	void On_TouchUp( Gesture gesture)
	{
		if(Singleton<GameStateManager>.instance.gameState != GameStateManager.GameState.GamePlaying)
		{
			return;
		}
		fIndex = -1;
	}
	
	
	void On_PinchIn(Gesture gesture)
	{
		if(Singleton<GameStateManager>.instance.gameState != GameStateManager.GameState.GamePlaying)
		{
			return;
		}
		if(gesture==null)return;

		if(ViewState == ViewState.FREE) 
		{
			if(gesture.touchCount==2)
			{
				if (myCarWheel.isDraged || myCarGear.isDraged || myCarBrake.isDraged || myCarPadel.isDraged 
				    || steerButton.isDraged || handDrag.isDraged || moveDrag.isDraged) 
				{
					return;	
				}

				// The zoom step scales with frame time; pinching in moves the camera out, capped
				// at distMaxLimit.
				float zoom = Time.deltaTime * gesture.deltaPinch;
				if ((distance += zoom) >= distMaxLimit)
				{	
					distance = distMaxLimit;
				}
			} 
		}
		else if(ViewState == ViewState.CARIN)
		{

		}
		else
		{
			ViewState = ViewState.FREE;
		}
	}
	
	void On_PinchOut(Gesture gesture)
	{
		if(Singleton<GameStateManager>.instance.gameState != GameStateManager.GameState.GamePlaying)
		{
			return;
		}
		if(gesture==null)return;
		
		if(ViewState == ViewState.FREE)
		{
			if(gesture.touchCount==2)
			{
				if (myCarWheel.isDraged || myCarGear.isDraged || myCarBrake.isDraged || myCarPadel.isDraged 
				    || steerButton.isDraged || handDrag.isDraged || moveDrag.isDraged) 
				{
					return;	
				}

				// Pinching out moves the camera in, floored at distMinLimit.
				float zoom = Time.deltaTime * gesture.deltaPinch;
				if ((distance -= zoom) <= distMinLimit)	
				{
					distance = distMinLimit;
				}
			} 
		}
		else if(ViewState == ViewState.CARIN)
		{
			
		}
		else
		{
			ViewState = ViewState.FREE;
		}

	}
	
	void OnGUI()
	{
	}
	
	float tempRX;
	float tempRY;
	void Update()
	{
		if(viewState == ViewState.CARIN && !carInSwipping)
		{
			// When not swiping, in-car look offsets keep 80% per frame, e.g. 30, 24, 19.2,
			// drifting back to straight ahead.
			carInX = Mathf.Lerp(carInX,0f,0.2f);
			carInY = Mathf.Lerp(carInY,0f,0.2f);
		}
		ChangeCameraDis();
		if(isshakeCamera)
		{

			if(shakeTime >0)
			{
				shakeTime -= Time.deltaTime;
				if(shakeTime <=0)
				{
					InitShake();
				}
				else
				{
					// Offsets the viewport by the same random amount in [-0.01, 0.01] on both axes
					// every frame until shakeTime runs out.
					pos =-1+2*Random.value;
					gameObject.GetComponent<Camera>().rect = new Rect(shakeDelta*pos,shakeDelta*pos,1,1);
				}
			}
		}
	}

	public void SetCarInState()
	{
		transform.parent = CarInCameraPos;
		transform.localPosition = Vector3.zero;
		ViewState=ViewState.CARIN;
		// After the setter ViewState is CARIN, so this runs each time: orbit angles are saved and
		// the view is centred.
		if(ViewState != ViewState.Ground)
		{
			tempRX = rotationX;
			tempRY = rotationY;
			carInX = 0f;
			carInY = 0f;
			HardSetCarInPosRot();
		}
	}


	public void HardSetCarInPosRot()
	{
		currentRotationAngleY = carInX;
		currentRotationAngleX = carInY;
		
		
		currentRotationAngleZ = Mathf.LerpAngle(currentRotationAngleZ, wantedRotationAngleZ, rotationDamping*2 * Time.deltaTime);

		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.Euler(currentRotationAngleX, currentRotationAngleY, 0);
	}
	

	
	void FixedUpdate()
	{
		if(!CurrentTarget)
		{    
			Debug.Log ("CurrentTarget is null~~~!");
			return;
		} 
		if(Singleton<GameStateManager>.instance && Singleton<GameStateManager>.instance.gameState == GameStateManager.GameState.Idle)
		{
			return;
		}
		switch(ViewState)
		{
			case ViewState.FORWARD:
			case ViewState.REAR:
			case ViewState.LEFT:
			case ViewState.RIGHT:
			case ViewState.TOP:
			case ViewState.FREE:
			default:
				
				// Orbit views detach from the in-car or ground point.
				if(transform.parent != null)
				{
					transform.parent = null;
				}

				//旋转控制
				rotationX = MathTools.ClampAngle(rotationX,  -180F, 180F);
				rotationY = MathTools.ClampAngle(rotationY, yMinLimit, yMaxLimit);

				wantedRotationAngleY = CurrentTarget.eulerAngles.y + rotationX;
				wantedRotationAngleX = rotationY;
				
				currentRotationAngleY = transform.eulerAngles.y;
				currentRotationAngleX = transform.eulerAngles.x;
				
				// Closes a fraction damping*dt of the gap along the shortest arc, e.g. 3 * 0.02 =
				// 6% per step.
				currentRotationAngleY = Mathf.LerpAngle(currentRotationAngleY, wantedRotationAngleY, rotationDamping * Time.deltaTime);
				currentRotationAngleX = Mathf.LerpAngle(currentRotationAngleX, wantedRotationAngleX, rotationDamping * Time.deltaTime);
				
				//距离控制

				if(useRay)
				{	
					RayCastSomeThing();
				}
				else
				{
					distance = Mathf.Clamp(distance, distMinLimit, distMaxLimit);
					dist = Mathf.Lerp(dist, distance, distDamping * Time.deltaTime);
				}

				transform.rotation = Quaternion.Euler(currentRotationAngleX, currentRotationAngleY, 0);
				// Places the camera dist units back along its own forward axis from the target.
				transform.position = transform.rotation * new Vector3(0.0f, 0.0f, -dist) + CurrentTarget.position;
				break;
			case ViewState.CARIN:
				if(CarInCameraPos)
				{
					// Attaching on the first in-car frame also centres the look offsets.
					if(transform.parent != CarInCameraPos)
					{
						transform.parent = CarInCameraPos;	
						transform.localPosition = Vector3.zero;
						transform.localRotation = Quaternion.Euler(0f,0f,0f);
						carInX=0f;
						carInY=0f;
					}
					// In-car look-around is limited to ±30 degrees on both axes.
					carInX = MathTools.ClampAngle(carInX,  -30F, 30F);
					carInY = MathTools.ClampAngle(carInY, -30F, 30F);
					
					
					wantedRotationAngleY = carInX;
					wantedRotationAngleX = carInY;
					currentRotationAngleY = transform.localRotation.eulerAngles.y;
					currentRotationAngleX = transform.localRotation.eulerAngles.x;
					
					currentRotationAngleY = Mathf.LerpAngle(currentRotationAngleY, wantedRotationAngleY, rotationDamping * Time.deltaTime);
					currentRotationAngleX = Mathf.LerpAngle(currentRotationAngleX, wantedRotationAngleX, rotationDamping * Time.deltaTime);
					
					currentRotationAngleZ = Mathf.LerpAngle(currentRotationAngleZ, wantedRotationAngleZ, rotationDamping*2 * Time.deltaTime);
					
					transform.localPosition = Vector3.zero;
					transform.localRotation = Quaternion.Euler(currentRotationAngleX, currentRotationAngleY, 0);
				}
				break;
			case ViewState.Ground:
				if(GroundCameraPos)
				{
					// The ground view stays at its point and only turns toward the target.
					transform.LookAt(CurrentTarget);
				}
				break;
		}	
	}
	
	/// <summary>
	/// Same as the orbit step but sets the angles directly with no damping; distance still eases or
	/// is cut by the raycast.
	/// </summary>
	public void HardSetPositionRotation()
	{
		Debug.Log("HardSetPositionRotation = = = = = = = = = ");
		rotationX = MathTools.ClampAngle(rotationX,  -180F, 180F);
		rotationY = MathTools.ClampAngle(rotationY, yMinLimit, yMaxLimit);
		
		wantedRotationAngleY = CurrentTarget.eulerAngles.y + rotationX;
		wantedRotationAngleX = rotationY;
		
		currentRotationAngleY = wantedRotationAngleY;
		currentRotationAngleX = wantedRotationAngleX;
		
		if(useRay)
		{	
			RayCastSomeThing();
		}
		else
		{
			distance = Mathf.Clamp(distance, distMinLimit, distMaxLimit);
			dist = Mathf.Lerp(dist,distance, distDamping * Time.deltaTime);
		}
		
		transform.rotation = Quaternion.Euler(currentRotationAngleX, currentRotationAngleY, 0);
		transform.position = transform.rotation * new Vector3(0.0f, 0.0f, -dist) + CurrentTarget.position;
	}
	
	public void SetCurrentTarget(Transform target)
	{
		Debug.Log("target.name " + target.name);
		CurrentTarget = target;
	}
	
	void RayCastSomeThing()
	{
		float dist1,dist2,dist3,dist4,min;
		Vector3 pos;

		// Probes toward the four near-plane corners so the whole camera frustum, not only its
		// centre, clears obstacles.
		pos = GetComponent<Camera>().ViewportToWorldPoint(
			new Vector3(0, 0, GetComponent<Camera>().nearClipPlane));

		dist1 = LineHit(pos);
		
		pos = GetComponent<Camera>().ViewportToWorldPoint(
			new Vector3(0, 1, GetComponent<Camera>().nearClipPlane));
		dist2 = LineHit(pos);

		pos = GetComponent<Camera>().ViewportToWorldPoint(
			new Vector3(1, 1, GetComponent<Camera>().nearClipPlane));
		dist3 = LineHit(pos);
		
		
		pos = GetComponent<Camera>().ViewportToWorldPoint(
			new Vector3(1, 0, GetComponent<Camera>().nearClipPlane));
		dist4 = LineHit(pos);
		
		if(dist1 < dist2)
		{
			min = dist1;
		}
		else
		{
			min = dist2;
		}
		if(dist3 < min)
		{
			min = dist3;
		}
		if(dist4 < min)
		{
			min = dist4;
		}
		
		distance = Mathf.Clamp(distance, distMinLimit, distMaxLimit);
		// Eases outward toward the wanted distance but jumps inward at once when a probe hits
		// closer, e.g. wanted 15 with a hit at 8 gives 7.98.
		distanceTemp = Mathf.Lerp(distanceTemp, distance, distDamping * Time.deltaTime);

		if(min < distanceTemp)
		{				
			distanceTemp = min - 0.02f; 
		}

		dist = distanceTemp;
	}
	
	float LineHit(Vector3 po)
	{
		Vector3 probeEnd=CurrentTarget.position;
		Vector3 dir;
		dir = (CurrentTarget.position - po).normalized;
		// Casts from the target away from the corner direction out to distMaxLimit.
		probeEnd -= distMaxLimit * dir;
		Debug.DrawLine(CurrentTarget.position, probeEnd, Color.blue);
		RaycastHit hit;
		float dist1 = 0;
		if (Physics.Linecast(CurrentTarget.position, probeEnd, out hit, isChackColliders))
		{
			dist1 = Vector3.Distance(CurrentTarget.position, hit.point);
		}
		else
		{
			// With no hit, a value 100 past the wanted distance never pulls the camera in.
			dist1 = distance + 100;
		}
		return dist1;
	}
}
