/*
 * Draws an on-screen throttle pedal that squashes toward its bottom edge while a finger holds it,
 * and reports the squash to TouchUIManager as throttle input. setRect lays out texRect and resets
 * the scale. Touch start claims a finger and also sets the game and player states to playing.
 * Touch down shrinks currentScale toward minScale and sends throttle with zero brake. After
 * release, LateUpdate grows the scale back toward maxScale and sends the falling throttle each
 * frame.
 */
using UnityEngine;

public class MyPadelDrag : MonoBehaviour {
	
	private bool isEnable = true;
	public bool IsEnable{
		get { return isEnable; }
		set { isEnable = value; }
	}
	
	public void setEnable(bool b)
	{
		this.IsEnable = b;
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
	
	// Vars
	public int padelFingerIndex = -1;
	
	private float textureScale = 1f;

	private Color texColor;
	
	public Texture2D padelTexture;

	public Rect texRect;
	public Rect padelDragRect;
	// The area as last reserved with EasyTouch, which only removes an area equal to one it holds.
	private Rect reservedRect;
	
	public bool isDraged=false;
	private float texAlpha=1f;
	/// <summary>
	/// MaxY is the fixed bottom edge and tmpHeight the full height of texRect. currentScale
	/// multiplies that height and starts at 1.
	/// </summary>
	private float MaxY,tmpHeight,currentScale;
	private float alltime = 0.5f;
	private float moveSpeed=0;
	
	/// <summary>
	/// setRect needs textureScale, so padelTexture must be assigned before Awake.
	/// </summary>
	void Awake(){
		textureScale = (float)padelTexture.width/padelTexture.height;
		
		
		texAlpha =PlayerControlConfig.minAlpha;
		setRect();
	}
	
	
	public void setRect(float x,float y,float w,float h){
		pointx = x;
		pointy = y;
		width = w;
		height = h;
		setRect();
	}
	
	public void setRect(){
		
		float dpi = MathTools.dpi;
		
		// Example with dpi 100, height 1 and a texture ratio of 0.5: texRect is 50 by 100 pixels,
		// centred pointy times dpi above the bottom. Big screens double size and offsets.
		texRect.height= height*dpi;
		texRect.width = texRect.height*textureScale;
		if(PlayerControlConfig.playerControlDirection == PlayerControlDirection.RIGHT){
			texRect.x = Screen.width - pointx*dpi- texRect.width/2.0f;
			
		}else{
			texRect.x = pointx*dpi- texRect.width/2.0f;
		}
		
		texRect.y = Screen.height - pointy*dpi - texRect.height/2.0f;
		
		if(MathTools.IsBigScreen()){
			
			texRect.height= height*dpi*2;
			texRect.width = textureScale * texRect.height;
			if(PlayerControlConfig.playerControlDirection == PlayerControlDirection.RIGHT){
				texRect.x = Screen.width - pointx * dpi * 2- texRect.width * 0.5f;
				
			}else{
				texRect.x = pointx * dpi * 2 - texRect.width/2.0f;
			}
			
			texRect.y = Screen.height - pointy*dpi*2 - texRect.height * 0.5f;
			
		}
		
		padelDragRect.width = texRect.width * 1.2f;
		padelDragRect.height = texRect.height * 1.2f;
		padelDragRect.x = texRect.x + (texRect.width - padelDragRect.width) * 0.5f;
		padelDragRect.y = texRect.y + (texRect.height - padelDragRect.height) * 0.5f;
		
		MaxY = texRect.y+texRect.height;
		tmpHeight = texRect.height;
		currentScale = 1f;
	}
	
	void OnEnable() {
		EasyTouch.On_TouchStart += On_TouchStart;
		EasyTouch.On_TouchDown += On_TouchDown;
		EasyTouch.On_TouchUp += On_TouchUp;
	}
	
	void OnDisable() {
		// The lift of a finger held now is not heard, so the throttle lets go here.
		padelFingerIndex = -1;
		isDraged=false;
		UnsubscribeEvent();
	}
	
	void OnDestroy() {
		UnsubscribeEvent();
	}
	
	void UnsubscribeEvent() {
		EasyTouch.On_TouchStart -= On_TouchStart;
		EasyTouch.On_TouchDown -= On_TouchDown;
		EasyTouch.On_TouchUp -= On_TouchUp;
		
		if (Application.isPlaying) {
			EasyTouch.RemoveReservedArea(reservedRect);
		}
	}
	
	#region EasyTouch Events
	// Touch Start
	void On_TouchStart (Gesture gesture) {
		
		// The hit test uses texRect, which shrinks while held. padelDragRect, 1.2 times larger,
		// serves only the editor outline.
		if (gesture.IsInRect(texRect,true) && IsEnable && isActivated) {
			padelFingerIndex = gesture.fingerIndex;
			isDraged=true;
			GameStateManager.instance.gameState = GameStateManager.GameState.GamePlaying;
			GameConfig.PlayerState = PlayerState.Play;
			
		}
	}
	
	// Touch Down
	void On_TouchDown (Gesture gesture) {
		if (IsEnable && isActivated) {
			if (gesture.fingerIndex != padelFingerIndex) {
				return;
			}
			
			float tmpalpha = (PlayerControlConfig.maxAlpha - PlayerControlConfig.minAlpha) * Time.deltaTime * 5;
			
			
			if((texAlpha = (texAlpha + tmpalpha)) > PlayerControlConfig.maxAlpha){				
				texAlpha = PlayerControlConfig.maxAlpha;				
			}
			
			// The scale falls by 1 minus minScale times five per second. Example with minScale 0.8
			// and maxScale 1: it takes 0.2 seconds to reach 0.8, and at 0.9 ProcessRate is 1 minus
			// 0.1 over 0.2, that is 0.5.
			float tmpScale = (1f - PlayerControlConfig.minScale) * Time.deltaTime*5;
			if((currentScale = (currentScale-tmpScale)) <= PlayerControlConfig.minScale){
				currentScale = PlayerControlConfig.minScale;
			}
			
			float ProcessRate = 1-(currentScale-PlayerControlConfig.minScale)/(PlayerControlConfig.maxScale-PlayerControlConfig.minScale);
			TouchUIManager.Instance().SetThrottleInput(ProcessRate);
			TouchUIManager.Instance().SetBrakeInput(0);
			
			// The height shrinks while the bottom stays at MaxY, so the pedal squashes downward.
			texRect.height = tmpHeight*currentScale;
			texRect.y = MaxY-texRect.height;
		}
	}
	
	// Touch Up
	void On_TouchUp (Gesture gesture) {
		//check if it is the correct finger
		if (gesture.fingerIndex==padelFingerIndex) {
			padelFingerIndex = -1;
			isDraged=false;
			
			TouchUIManager.Instance().SetThrottleInput(0);
			TouchUIManager.Instance().SetBrakeInput(0);
		}
		else
			return;
		
		
		
	}
	
	#endregion
	
	
	
	void LateUpdate () {
		if (IsEnable)
		{
			
			if(!isDraged){
				
				if(texAlpha > PlayerControlConfig.minAlpha){
					
					float tmpalpha = (PlayerControlConfig.maxAlpha-PlayerControlConfig.minAlpha) * Time.deltaTime*5;
					if((texAlpha = (texAlpha - tmpalpha)) < PlayerControlConfig.minAlpha){
						texAlpha = PlayerControlConfig.minAlpha;
					}
				}
				
				float tmpScale = (1-PlayerControlConfig.minScale) * Time.deltaTime*5;
				// Without a finger, the scale grows at the same rate and stops at maxScale, where
				// the throttle sent is 0. Until then each frame resends a nonzero rate, including
				// right after the release handler sent 0.
				if((currentScale = (currentScale+tmpScale)) >= PlayerControlConfig.maxScale){
					currentScale = PlayerControlConfig.maxScale;
				}
				
				float ProcessRate = 1-(currentScale-PlayerControlConfig.minScale)/(PlayerControlConfig.maxScale-PlayerControlConfig.minScale);
				TouchUIManager.Instance().SetThrottleInput(ProcessRate);
				
				texRect.height = tmpHeight*currentScale;
				texRect.y = MaxY-texRect.height;
				
			}
		}
	}
	
	#region Gui Events
	
	// OnGui
	void OnGUI () {
		if (IsEnable)
		{
			
			GUI.depth = guiDepth;
			
			if (showDebugArea && Application.isEditor) {
				GUI.Box(padelDragRect,string.Empty);
			}
			
			if (isActivated) {
				if (Application.isPlaying){
					if (texAlpha < PlayerControlConfig.minAlpha) 
						texAlpha = 
						PlayerControlConfig.minAlpha;
					
					EasyTouch.RemoveReservedArea(reservedRect);
					// The old area is removed by the value it was added with, then texRect is
					// stored and added, so the reservation follows its changing height.
					EasyTouch.AddReservedArea(reservedRect = texRect);
				}
			}
			else {
				if (Application.isPlaying) {
					texAlpha = PlayerControlConfig.NotActivatedAlpha;
					EasyTouch.RemoveReservedArea(reservedRect);
				}
			}
			
			
			
			if(padelTexture){
				
				texColor = GUI.color;
				GUI.color = new Color(texColor.r,texColor.g,texColor.b,texAlpha);
				GUI.DrawTexture(texRect,padelTexture);
				
				// Restore Color
				GUI.color = texColor;
			}
		
			
		}
	}
	#endregion
	
	
	public void Reset() {
		setRect();
	}
}
