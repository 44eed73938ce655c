/*
 * Draws an on-screen vertical pedal with OnGUI and turns a vertical drag into OutputValue between
 * 0 and 1. setRect lays out a background, a larger touch rect and a handle that slides between
 * minHeight and maxHeight. The EasyTouch handlers claim one finger and move the handle, and
 * LateUpdate glides the handle home after release. isDraged and padelFingerIndex decide which of
 * them drives the handle. Awake only reads the texture ratios, so setRect or Reset must run before
 * touches can land.
 */
using UnityEngine;

public class MyCarPadel : MonoBehaviour {
	
	private bool isEnable = true;
	public bool IsEnable{
		get { return isEnable; }
		set { isEnable = value; }
	}
	
	public bool showDebugArea = true;
	
	public bool resetFingerExit = false;
	
	// Gui Scope
	public int guiDepth = 0;
	public float pointx;
	public float pointy;
	public float width;
	public float height;
	
	public bool isActivated = true;
	public bool autoMatic = true;
	
	// Vars
	public int padelFingerIndex = -1;
	
	private float textureScale = 1f;
	private float textureBgScale = 1f;
	
	private Color texColor;
	
	public Texture2D padelCurTexture;
	public Texture2D bgTexture;
	
	public Rect padelDragRect;
	public Rect padelBGRect;
	public Rect padelRect;
	
	public bool isDraged=false;
	private float texAlpha=1f;
	public float m_BrakeValue = 0.4f;
	private float startY = 0;
	private float maxHeight = 0;
	/// <summary>
	/// Offset added to the output while a finger holds the pedal: copied into zengliang2 on touch
	/// start and cleared on release, so even a touch at the very top yields 0.2.
	/// </summary>
	private float zengliang=0.2f;
	private float alltime = 0.5f;
	private float moveSpeed=0;
	private float outputValue;
	public float OutputValue{
		get{ return outputValue;}
		set{outputValue = value;}
	}
	
	private float zengliang2 = 0;
	
	public float minHeight{ set; get;}
	
	/// <summary>
	/// setRect needs both width-to-height ratios, so both textures must be assigned before Awake.
	/// The pedal starts at the faint minimum alpha.
	/// </summary>
	void Awake(){
		textureScale = (float)padelCurTexture.width/padelCurTexture.height;
		textureBgScale = (float)bgTexture.width/bgTexture.height;
		
		
		texAlpha =PlayerControlConfig.minAlpha;
	}
	
	public void setRect(float x,float y,float w,float h){
		pointx = x;
		pointy = y;
		width = w;
		height = h;
		setRect();
	}
	/// <summary>
	/// Example with dpi 100, height 1, pointy 2 and a background ratio of 0.5: the background is 50
	/// by 100 pixels, centred 200 pixels above the bottom edge. pointx counts from the right edge
	/// on the RIGHT side and from the left otherwise. Big screens double size and offsets.
	/// </summary>
	public void setRect(){
		float dpi = MathTools.dpi;
		
		padelBGRect.height = height*dpi;
		padelBGRect.width = textureBgScale*padelBGRect.height;
		if(PlayerControlConfig.playerControlDirection == PlayerControlDirection.RIGHT){
			padelBGRect.x = Screen.width - pointx*dpi- padelBGRect.width*0.5f;
		}else{
			padelBGRect.x = pointx*dpi - padelBGRect.width*0.5f;
		}
		
		padelBGRect.y = Screen.height - pointy*dpi - padelBGRect.height*0.5f;
		
		
		if(MathTools.IsBigScreen()){
			padelBGRect.height = height*dpi*2;
			padelBGRect.width = textureBgScale*padelBGRect.height;
			if(PlayerControlConfig.playerControlDirection == PlayerControlDirection.RIGHT){
				padelBGRect.x = Screen.width - pointx*dpi*2- padelBGRect.width*0.5f;
			}else{
				padelBGRect.x = pointx*dpi*2 - padelBGRect.width*0.5f;
			}
			padelBGRect.y = Screen.height - pointy*dpi*2 - padelBGRect.height*0.5f;
			
		}
		
		// The touch rect is 1.6 times the background height and 0.4 of that wide, centred on the
		// background, so touches just above or below the drawn pedal still count.
		padelRect.height = padelBGRect.height*1.6f;
		padelRect.width = padelRect.height * 0.4f;
		padelRect.x = padelBGRect.x + (padelBGRect.width-padelRect.width)*0.5f;
		padelRect.y = padelBGRect.y + (padelBGRect.height-padelRect.height)*0.5f;
		
		padelDragRect.width = padelRect.width;
		padelDragRect.height = padelDragRect.width / textureScale;
		padelDragRect.x = padelBGRect.x + (padelBGRect.width * 0.5f - padelDragRect.width* 0.5f);
		padelDragRect.y = padelBGRect.y - padelDragRect.height * 0.5f;
		
		// The handle centre travels from the background's top edge to its bottom edge, so
		// maxHeight minus minHeight equals the background height, which divides the output.
		minHeight = padelBGRect.y - padelDragRect.height * 0.5f;
		maxHeight = padelBGRect.y + padelBGRect.height - padelDragRect.height * 0.5f;
		
		startY = minHeight;
		padelDragRect.y = startY;
	}
	
	void OnEnable() {
		EasyTouch.On_TouchStart += On_TouchStart;
		EasyTouch.On_TouchDown += On_TouchDown;
		EasyTouch.On_TouchUp += On_TouchUp;
	}
	
	void OnDisable() {
		// The lift of a finger held now is not heard, so the pedal lets go here.
		padelFingerIndex = -1;
		isDraged=false;
		zengliang2 = 0;
		UnsubscribeEvent();
	}
	
	void OnDestroy() {
		UnsubscribeEvent();
	}
	
	void UnsubscribeEvent() {
		// UnsubscribeEvent runs from both OnDisable and OnDestroy. Removing a delegate that is no
		// longer attached does nothing, so the second call leaves the events unchanged.
		EasyTouch.On_TouchStart -= On_TouchStart;
		EasyTouch.On_TouchDown -= On_TouchDown;
		EasyTouch.On_TouchUp -= On_TouchUp;
		
		if (Application.isPlaying) {
			EasyTouch.RemoveReservedArea(padelRect);
		}
	}
	
	#region EasyTouch Events

	
	// Touch Start
	void On_TouchStart (Gesture gesture) {
		if (gesture.IsInRect(padelRect,true) && isEnable && isActivated) {
			padelFingerIndex = gesture.fingerIndex;
			isDraged=true;
			zengliang2 = zengliang;
		}
		
	}
	
	// Touch Down
	void On_TouchDown (Gesture gesture) {
		if (isEnable && isActivated) {
			if (gesture.fingerIndex != padelFingerIndex) {
				return;
			}
			
				// Alpha rises by the full min-to-max range times five per second, so the pedal
				// brightens fully after 0.2 seconds of holding.
				float tmpalpha = (PlayerControlConfig.maxAlpha - PlayerControlConfig.minAlpha) * Time.deltaTime*5;
				
				
				if((texAlpha = (texAlpha + tmpalpha)) > PlayerControlConfig.maxAlpha){
					
					texAlpha = PlayerControlConfig.maxAlpha;
					
				}
				
				// Gesture y grows upward; subtracting it from Screen.height converts it to the
				// downward GUI space of the rects.
				float moveTarget = Screen.height - gesture.position.y;
				
				// The handle centre follows the finger within the travel range. Example:
				// background y 400 and height 100, handle 20 high, give startY 390 and maxHeight
				// 490. A finger at GUI y 450 puts the handle at 440, a fraction of 0.5, and with
				// the 0.2 offset the output is 0.7.
				if(moveTarget <= startY + padelDragRect.height * 0.5f ){
					padelDragRect.y = startY;
				}else if(moveTarget >= maxHeight + padelDragRect.height * 0.5f){
					padelDragRect.y = maxHeight;
				}else{
					padelDragRect.y = moveTarget - padelDragRect.height * 0.5f;
				}
				
				
				float tmpOutputValue = 0;	
				tmpOutputValue = (padelDragRect.y-startY) / (maxHeight-startY);
				tmpOutputValue += zengliang2;
				
				if(tmpOutputValue>1){
					tmpOutputValue = 1;
				}

				outputValue = tmpOutputValue;
		}
	}
	
	// Touch Up
	void On_TouchUp (Gesture gesture) {
		//check if it is the correct finger
		if (gesture.fingerIndex==padelFingerIndex) {
			padelFingerIndex = -1;
			isDraged=false;
			zengliang2 = 0;
		}
		else
			return;
		
		
	}
	
	#endregion
	
	
	
	void LateUpdate () {
		if (isEnable)
		{
			
			
			if(!isDraged){
				
				if(texAlpha > PlayerControlConfig.minAlpha){
					
					float tmpalpha = (PlayerControlConfig.maxAlpha-PlayerControlConfig.minAlpha) * Time.deltaTime*5;
					if((texAlpha = (texAlpha - tmpalpha)) < PlayerControlConfig.minAlpha){
						texAlpha = PlayerControlConfig.minAlpha;
					}
				}
				
				// The output reads 0 only once the handle sits exactly at startY, which the snap
				// below reaches instead of overshooting.
				if(padelDragRect.y == startY){
					outputValue = 0;
					
					return;
				}
				
				float deltaTime = 0f;
				float current = 0;
				
				current = padelDragRect.y;
				deltaTime = Time.deltaTime;
				
				// The step covers the whole travel in alltime seconds. With 100 pixels of travel
				// at 60 frames per second, it is about 3.3 pixels per frame.
				moveSpeed = Mathf.Abs(maxHeight-startY)*deltaTime/alltime;
				
				if(current>startY){
					
					if(current - moveSpeed <= startY){
					
						padelDragRect.y = startY;
					}else{
					
						padelDragRect.y = padelDragRect.y - moveSpeed;
					}
				}
				
				
				float tmpOutputValue = 0;
				tmpOutputValue = (padelDragRect.y-startY) / (maxHeight-startY);
				// While the handle glides back, the output stays at 0.8 or more. It drops to 0 on
				// the frame after the handle arrives.
				if(tmpOutputValue< 0.8f){
					tmpOutputValue = 0.8f;
				}
				outputValue = tmpOutputValue;
			}
		}
	}
	
	
	#region Gui Events
	
	// OnGui
	void OnGUI () {
		if (isEnable)
		{
			GUI.depth = guiDepth;
			
			if (showDebugArea && Application.isEditor) {
				GUI.Box(padelBGRect,string.Empty);
			}
			
			if (isActivated) {
				if (Application.isPlaying){
					if (texAlpha < PlayerControlConfig.minAlpha) 
						texAlpha = PlayerControlConfig.minAlpha;
					
					EasyTouch.RemoveReservedArea(padelRect);
					EasyTouch.AddReservedArea(padelRect);
				}
			}
			else {
				if (Application.isPlaying) {
					texAlpha = PlayerControlConfig.NotActivatedAlpha;
					EasyTouch.RemoveReservedArea(padelRect);
				}
			}
			
			
			
			texColor = GUI.color;
			GUI.color = new Color(texColor.r , texColor.g, texColor.b ,texAlpha);
			
			
			// Texture
			if (bgTexture) {
				
				GUI.DrawTexture(padelBGRect,bgTexture);
				
			}
			if(padelCurTexture){
				GUI.DrawTexture(padelDragRect,padelCurTexture);
				
			}
			// Restore Color
			GUI.color = texColor;
			
		}
	}

	#endregion
	
	

	

	
	public void Reset() {
		setRect();
	}
}
