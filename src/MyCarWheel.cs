/*
 * Turns a circular drag on an on-screen steering wheel into OutputValue between -1 and 1, and
 * mirrors the angle on an optional SteerWheel transform. setRect lays out the drawn rect and a
 * touch rect 1.5 times larger. OnGUI draws the texture rotated by wheelAngle and also sets the
 * pivot that the touch handlers measure against, so touches line up only after the first OnGUI
 * pass. Each move of the claimed finger adds the angle swept around the pivot, limited to plus or
 * minus wheelRotate. After release, LateUpdate turns the angle back to 0.
 */
using UnityEngine;

public class MyCarWheel : MonoBehaviour
{
	
	private bool isEnable = true;
	public bool IsEnable{
		get { return isEnable; }
		set {
			isEnable = value;
			
			// Disabling centres the output and the SteerWheel model at once.
			if( !value ) {
				if(SteerWheel){
					SteerWheel.Rotate(0, 0, -wheelAngle );
				}
				wheelAngle = 0;
				outputValue = 0;
			}
		}
	}
	
	public bool showDebugArea = true;
	
	public bool resetFingerExit = false;
	
	// Gui Scope
	public int guiDepth = 0;
	
	public bool isActivated = true;
	public bool autoMaticRotary = true;
	
	// Vars
	public int wheelIndex = -1;

	public float pointx = 1;
	public float pointy = 1;
	public float wheelRadius = 1;
	
	private float texScale = 1;
	/// <summary>
	/// Limit in degrees either way. The output is wheelAngle divided by it, so 270 degrees gives
	/// 0.5 with the default 540.
	/// </summary>
	public float wheelRotate = 540;
	
	private Rect wheelRect;
	private Rect  DragRect ;
	
	public Texture2D currentTexture;
	private Vector2 wheelPivotPoint;
	
	private float wheelAngle;
	
	private float alpha = 0.6f;
	public bool isDraged=false;
	private Vector2 prevPosition;
	
	private float eachFrameRegenerationRate = 10;
	
	public Transform SteerWheel;
	
	private Color color;
	
	
	private float outputValue;
	private float angle;
	private bool counterClockwise;// the direction of the last move
	
	Vector2 pointOA = new Vector2();
	Vector2 pointOB = new Vector2();
	float sqrtOA = 0.0f;
	float sqrtOB = 0.0f;
	float cosAngle = 0.0f;
	float lengthProduct = 0.0f;

	
	public float OutputValue
	{ 
		get { return outputValue; }
		set{outputValue = value;}
	}

	/// <summary>
	/// setRect needs texScale, so currentTexture must be assigned before Awake.
	/// </summary>
	void Awake () {
		texScale = (float)currentTexture.width/currentTexture.height;
		setRect();
	}

	public void setRect(float x,float y,float r){
		pointx = x;
		pointy = y;
		wheelRadius = r;
		
		alpha = PlayerControlConfig.minAlpha;
		
		
		setRect();
	}
	
	public void setRect(){
		float dpi = MathTools.dpi;
		
		// The rect height is the diameter in dpi-scaled pixels. Example: radius 1, dpi 100 and a
		// texture ratio of 1 give a 200 by 200 rect. A non-LEFT side measures pointx from the
		// right edge, and big screens double size and offsets.
		wheelRect.height= wheelRadius*dpi*2;
		wheelRect.width = texScale*wheelRect.height;
		if(PlayerControlConfig.playerControlDirection == PlayerControlDirection.LEFT){
			wheelRect.x = pointx*dpi-wheelRect.width*0.5f;
			
		}else{
			wheelRect.x = Screen.width - pointx*dpi-wheelRect.width*0.5f;
		}
		
		wheelRect.y = Screen.height - pointy*dpi-wheelRect.height*0.5f;
		if(MathTools.IsBigScreen()){
			wheelRect.height = wheelRadius * dpi * 4.0f;
			wheelRect.width = texScale*wheelRect.height;
			if(PlayerControlConfig.playerControlDirection == PlayerControlDirection.LEFT){
				wheelRect.x = pointx*dpi*2-wheelRect.width*0.5f;
				
			}else{
				wheelRect.x = Screen.width - pointx*dpi*2-wheelRect.width*0.5f;
			}
			
			wheelRect.y = Screen.height - pointy*dpi*2-wheelRect.height*0.5f;
		}
		
		
		// The touch rect is centred on the drawn one, and its half-width is also the radius of the
		// circular hit test in the touch handlers.
		DragRect.width = wheelRect.width * 1.5f;
		DragRect.height = wheelRect.height * 1.5f;
		DragRect.x = wheelRect.x + (wheelRect.width-DragRect.width)*0.5f;
		DragRect.y = wheelRect.y + (wheelRect.height-DragRect.height)*0.5f;
	}
	
	void OnEnable() {
		EasyTouch.On_TouchStart += On_TouchStart;
		EasyTouch.On_TouchDown += On_TouchDown;
		EasyTouch.On_TouchUp += On_TouchUp;
	}
	
	void OnDisable() {
		// The lift of a finger held now is not heard, so the wheel is let go here.
		wheelIndex = -1;
		isDraged=false;
		UnsubscribeEvent();
	}
	
	void OnDestroy() {
		UnsubscribeEvent();
	}
	
	void UnsubscribeEvent() {
		// Unsubscribing from both OnDisable and OnDestroy leaves the events unchanged the second
		// time, since removing a delegate that is not attached does nothing.
		EasyTouch.On_TouchStart -= On_TouchStart;
		EasyTouch.On_TouchDown -= On_TouchDown;
		EasyTouch.On_TouchUp -= On_TouchUp;
		
		if (Application.isPlaying) {
			EasyTouch.RemoveReservedArea(DragRect);
		}
	}
	#region EasyTouch Events
	// Touch Start
	void On_TouchStart (Gesture gesture) {
		if (gesture.IsInRect(DragRect,true) && IsEnable && isActivated) {
			//First Calcute the Axis of angle OA
			Vector2 rotatePt = new Vector2(wheelPivotPoint.x, Screen.height - wheelPivotPoint.y);
			float radius = Mathf.Floor(DragRect.width / 2.0f);
			// Besides lying in DragRect, the touch must fall inside the circle inscribed in it, so
			// the rect's corners do not grab the wheel.
			if((gesture.position - rotatePt).sqrMagnitude < radius * radius)
			{
				wheelIndex = gesture.fingerIndex;
				isDraged = true;
				prevPosition = gesture.position;
				
			}
		}
		
	}
	
	// Touch Down
	void On_TouchDown (Gesture gesture) {
		//Second Cal the Angle between two move point and Axis OA
		
		if (IsEnable && isActivated) {
			Vector2 rotatePt = new Vector2(wheelPivotPoint.x, Screen.height - wheelPivotPoint.y);
			float radius = Mathf.Floor(DragRect.width / 2.0f);
			
			
			if (gesture.fingerIndex != wheelIndex) {
				return;
			}
			
			// With resetFingerExit set, moves outside the circle are ignored and prevPosition
			// stays put, so re-entering resumes from the last point inside. Without it, every move
			// of the claimed finger counts.
			if (((gesture.position - rotatePt).sqrMagnitude < radius * radius && resetFingerExit) || !resetFingerExit ) {
				
				float tmpalpha = (PlayerControlConfig.maxAlpha - PlayerControlConfig.minAlpha) * Time.deltaTime * 5;
				
				
				if((alpha = (alpha + tmpalpha)) > PlayerControlConfig.maxAlpha){					
					alpha = PlayerControlConfig.maxAlpha;					
				}
				
				angle = getAngleByPt(prevPosition,gesture.position);
				counterClockwise = judgeCounterClockWise(wheelPivotPoint,prevPosition,gesture.position);
				
					if(SteerWheel){
						SteerWheel.Rotate(0, 0, -wheelAngle);
					}
					// Counterclockwise moves lower the angle and clockwise ones raise it, stopping
					// at the limit. Example: at 530 degrees, a clockwise sweep of 20 would reach
					// 550, so the angle is set to 540 and the output to 1.
					if(counterClockwise){
						
						if(counterClockwise && (wheelAngle - angle >= -wheelRotate)){
							
							wheelAngle -= angle;
						}else{
							wheelAngle = -wheelRotate;
						}
					}else{
						
						if(!counterClockwise && (wheelAngle + angle <= wheelRotate)){
							
							wheelAngle += angle;
						}else{
							wheelAngle = wheelRotate;
						}
					}
					
					if(SteerWheel){
						SteerWheel.Rotate(0, 0, wheelAngle );
					}
					
					outputValue = wheelAngle/wheelRotate;
					
					
					prevPosition = gesture.position;
			
			}
		}
	}
	
	// Touch Up
	void On_TouchUp (Gesture gesture) {
		//check if it is the correct finger
		if (gesture.fingerIndex==wheelIndex) {
			wheelIndex = -1;
			isDraged=false;
		}
		else
			return;
		
		
	}
	#endregion
	
	void LateUpdate () {
		if (IsEnable)
		{
			
			if(!isDraged){
				
				if(alpha > PlayerControlConfig.minAlpha){
					
					float tmpalpha = (PlayerControlConfig.maxAlpha-PlayerControlConfig.minAlpha) * Time.deltaTime*5;
					if((alpha = (alpha - tmpalpha)) < PlayerControlConfig.minAlpha){
						alpha = PlayerControlConfig.minAlpha;
					}
				}
				
				if(SteerWheel){
					SteerWheel.Rotate(0, 0, -wheelAngle );
				}
				
				// The wheel returns at 1080 degrees per second. At 60 frames per second that is 18
				// degrees per frame, bringing 540 back to 0 in half a second. A step that would
				// cross 0 stops at 0.
				eachFrameRegenerationRate = 1080 * Time.deltaTime;
				
				
					
					if(wheelAngle < 0){
						if(wheelAngle + eachFrameRegenerationRate > 0){
							
							wheelAngle = 0;
						}else{
							wheelAngle += eachFrameRegenerationRate;
						}
					}else if(wheelAngle > 0){
						
						if(wheelAngle - eachFrameRegenerationRate < 0){
							
							wheelAngle = 0;
						}else{
							wheelAngle -= eachFrameRegenerationRate;
						}
					}
				
				if(SteerWheel){
					SteerWheel.Rotate(0, 0, wheelAngle );
				}
				outputValue = wheelAngle/wheelRotate;

			}
		}
	}
	
	
	#region Gui Events
	
	// OnGui
	void OnGUI () {
		if (IsEnable) {
			
			GUI.depth = guiDepth;
			
			if(currentTexture!=null){
			if (showDebugArea && Application.isEditor) {
				GUI.Box(DragRect,string.Empty);
			}
			
			// when game on focus
			if(currentTexture!=null){
				if (isActivated) {
					if (Application.isPlaying){
						if (alpha < PlayerControlConfig.minAlpha) 
							alpha = 
					PlayerControlConfig.minAlpha;
						
						EasyTouch.RemoveReservedArea(DragRect);
						EasyTouch.AddReservedArea(DragRect);
					}
				}
				else {
					if (Application.isPlaying) {
						alpha = PlayerControlConfig.NotActivatedAlpha;
						EasyTouch.RemoveReservedArea(DragRect);
					}
				}
				
				// The pivot is the floored centre of DragRect. It is refreshed here on each pass
				// and read by the touch handlers and the angle methods.
				wheelPivotPoint = new Vector2(DragRect.x+Mathf.Floor(DragRect.width/2.0f) , DragRect.y+Mathf.Floor(DragRect.height/2.0f));
				
				GUIUtility.RotateAroundPivot(wheelAngle , wheelPivotPoint);
				color = GUI.color;
				GUI.color = new Color(color.r , color.g , color.b , alpha);
				
				GUI.DrawTexture(wheelRect,currentTexture);
				GUI.color = color;
				GUIUtility.RotateAroundPivot(-wheelAngle , wheelPivotPoint);
			}
			}
		}else{
			//if the scene was used lost , some times will here destoryed , so we add these codes
			EasyTouch.RemoveReservedArea(DragRect);
		}
	}
	#endregion
	#region calucate angle methods
	/// <summary>
	/// Returns the unsigned angle, 0 to 180 degrees, between the pivot-to-previous and
	/// pivot-to-current vectors; judgeCounterClockWise supplies the direction. Example: vectors
	/// (10, 0) and (0, 10) have a dot product of 0, a cosine of 0, and give 90 degrees.
	/// </summary>
	float getAngleByPt(Vector2 ptCache , Vector2 ptNow){
		
		//First cal the vectorOA vectorOB
		pointOA.x = ptCache.x - wheelPivotPoint.x;
		pointOA.y = ptCache.y - ( Screen.height - wheelPivotPoint.y );
		
		pointOB.x = ptNow.x - wheelPivotPoint.x;
		pointOB.y = ptNow.y - ( Screen.height - wheelPivotPoint.y );
		
		sqrtOA = 0.0f;
		sqrtOB = 0.0f;
		
		// Only a zero vector has length zero, and then the step returns 0.
		if (pointOA.x != 0 || pointOA.y != 0) {
			sqrtOA = Mathf.Sqrt( Mathf.Pow( pointOA.x, 2 ) + Mathf.Pow( pointOA.y, 2 ) );
		}

		if (pointOB.x != 0 || pointOB.y != 0) {
			sqrtOB = Mathf.Sqrt( Mathf.Pow( pointOB.x, 2 ) + Mathf.Pow( pointOB.y, 2 ) );
		}

		lengthProduct = (sqrtOA) * (sqrtOB);
		
		if (lengthProduct == 0) {
			return 0.0f;
		}

		// Rounding can push the ratio just past 1 or -1, where Acos returns NaN, so it is clamped
		// first.
		cosAngle = ( pointOA.x * pointOB.x + pointOA.y * pointOB.y ) / lengthProduct;
		if (cosAngle > 1) {
			cosAngle = 1;
		}
		if (cosAngle < -1) {
			cosAngle = -1;
		}
		
		angle = Mathf.Acos(cosAngle);
		
		angle = angle * Mathf.Rad2Deg;
		
		return angle;

	}
	
	/// <summary>
	/// p1 is the pivot in GUI coordinates and is flipped here; since Vector2 is a struct, the
	/// caller's pivot is unchanged. tempDir is the cross product of p3 minus p2 with p1 minus p2.
	/// With the pivot at the origin, p2 at (1, 0) and p3 at (0, 1), it is 1, a counterclockwise
	/// move.
	/// </summary>
	bool judgeCounterClockWise(Vector2 p1,Vector2 p2,Vector2 p3){
		

		
		p1.y = Screen.height - p1.y;
		//Judge the three points Clock may CCW
		float tempDir = (p3.x-p2.x) * (p1.y - p2.y) - (p3.y - p2.y) * (p1.x - p2.x);
		
		// A zero result, a move along the line through the pivot, counts as counterclockwise.
		if(tempDir < 0)
		{
			return false;
		}
		
		
		return true;
	}
	#endregion
	
	public void Reset() {
		if(SteerWheel){
			SteerWheel.Rotate(0, 0, -wheelAngle );
		}
		wheelAngle = 0;
		
		
		setRect();
		
	}
}
