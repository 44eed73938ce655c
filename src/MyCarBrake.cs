/*
 * Runs a brake pedal button drawn with IMGUI that reports how far it has been pressed. A touch
 * that begins in brakeRect claims a finger. While that finger is held, On_TouchDown shrinks the
 * image toward PlayerControlConfig.minScale and raises outputValue toward 1. On release the output
 * is set to 0. LateUpdate then grows the scale back and recomputes the output each frame, and
 * OnGUI draws the image with the current alpha.
 */
using UnityEngine;

public class MyCarBrake : MonoBehaviour {
	
	private bool isEnable = true;
	public bool showDebugArea = true;
	public bool isActivated = true;
	public float pointx = 0.0f;
	public float pointy = 0.0f;
	public float brakeWidth = 0.0f;
	public float brakeHeight = 0.0f;
	
	public Texture2D brakeCurrentTexture;
	
	public bool isDraged = false;
	public Rect texRect = new Rect();
	private Rect brakeRect = new Rect();
	
	public int guiDepth = 10;
	
	private Color texColor;
	/// <summary>
	/// Bottom edge of the full-size image; the pressed image stays anchored here and shrinks toward
	/// it.
	/// </summary>
	private float MaxY = 0.0f;
	private float tmpHeight = 0.0f;
	/// <summary>
	/// 1 after setRect, lowered toward minScale while held.
	/// </summary>
	private float currentScale = 1.0f;
	public float textureScale = 1.0f;
	public int brakeFingerIndex = -1;
	
	private float outputValue = 0.0f;
	
	private float texAlpha = 1;
	
	public bool IsEnable
	{
		get { return isEnable; }
		set{isEnable=value;}
	}
	public float OutputValue
	{
		get { return outputValue; }
		set{outputValue=value;}
		
	}
	
	void Awake()
	{
		// Width is derived from height through the texture's aspect, so brakeCurrentTexture needs
		// to be assigned before Awake.
		textureScale = (float)brakeCurrentTexture.width / brakeCurrentTexture.height;
		texAlpha = PlayerControlConfig.minAlpha;
		setRect();
	}
	
	public void setRect(float x, float y, float w, float h)
	{
		pointx = x;
		pointy = y;
		brakeWidth = w;
		brakeHeight = h;
		setRect();
	}
	
	public void setRect()
	{
		float dpi = MathTools.dpi;
		texRect.height = brakeHeight*dpi;
		texRect.width = textureScale * texRect.height;
		
		// Outside tilt mode the brake is placed pointx from the edge opposite the direction
		// setting. In tilt mode it sits half a dpi unit from the edge on the direction's own side.
		if(PlayerControlConfig.playerControlMode != PlayerControlMode.TILT)
		{
			if(PlayerControlConfig.playerControlDirection == PlayerControlDirection.LEFT)
			{
				texRect.x = Screen.width-pointx*dpi-texRect.width/2;
			}
			else
			{
				texRect.x = pointx*dpi-texRect.width/2;
			}
		}
		else
		{
			if( PlayerControlConfig.playerControlDirection == PlayerControlDirection.LEFT )
			{
				texRect.x = 0.5f*dpi-texRect.width*0.5f;
			}
			else
			{
				texRect.x = Screen.width-0.5f*dpi-texRect.width*0.5f;
			}
		}
		
		texRect.y = Screen.height- pointy*dpi - texRect.height/2;
		
		// Big screens repeat the layout at double scale, replacing the values above.
		if(MathTools.IsBigScreen())
		{
			texRect.height = brakeHeight*dpi*2;
			texRect.width = textureScale * texRect.height;
			
			if(PlayerControlConfig.playerControlMode != PlayerControlMode.TILT)
			{
				if(PlayerControlConfig.playerControlDirection == PlayerControlDirection.LEFT)
				{
					texRect.x = Screen.width-pointx*dpi*2-texRect.width/2;
				}
				else
				{
					texRect.x = pointx*dpi*2-texRect.width/2;
				}
			}
			else
			{
				if( PlayerControlConfig.playerControlDirection == PlayerControlDirection.LEFT )
				{
					texRect.x = 0.5f*dpi*2-texRect.width*0.5f;
				}
				else
				{
					texRect.x = Screen.width-0.5f*dpi*2-texRect.width*0.5f;
				}
			}
			
			texRect.y = Screen.height- pointy*dpi*2 - texRect.height/2;	
		}
		
		// Touch area is 20% larger than the image and centred on it.
		brakeRect.width = texRect.width*1.2f;
		brakeRect.height = texRect.height*1.2f;
		brakeRect.x = texRect.x+(texRect.width-brakeRect.width)*0.5f;
		brakeRect.y = texRect.y+(texRect.height-brakeRect.height)*0.5f;
		
		// Full-size geometry that the press animation scales from.
		MaxY = texRect.y+texRect.height;
		tmpHeight = texRect.height;
		currentScale = 1.0f;
	}
	
	void OnEnable()
	{
		EasyTouch.On_TouchStart += On_TouchStart;
		EasyTouch.On_TouchDown += On_TouchDown;
		EasyTouch.On_TouchUp += On_TouchUp;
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
		EasyTouch.On_TouchStart -= On_TouchStart;
		EasyTouch.On_TouchDown -= On_TouchDown;
		EasyTouch.On_TouchUp -= On_TouchUp;
		if(Application.isPlaying)
		{
			EasyTouch.RemoveReservedArea(brakeRect);
		}
		
	}
	
	void On_TouchStart(Gesture gesture)
	{
		if (gesture.IsInRect(brakeRect, true) && isEnable && isActivated)
		{
			brakeFingerIndex = gesture.fingerIndex;
			isDraged = true;
		}
	}
	
	void On_TouchDown(Gesture gesture) 
	{
		if(isEnable && isActivated && gesture.fingerIndex == brakeFingerIndex)
		{
			float step = (PlayerControlConfig.maxAlpha-PlayerControlConfig.minAlpha) * Time.deltaTime*5f;
			texAlpha += step;
			if(texAlpha > PlayerControlConfig.maxAlpha)
				texAlpha = PlayerControlConfig.maxAlpha;
			
			// Scale falls at five times (1 - minScale) per second. Example: minScale 0.8 and
			// maxScale 1 give a full press in 0.2 s, and at scale 0.9 the output is 1 - 0.1/0.2 =
			// 0.5.
			float step2 = (1f-PlayerControlConfig.minScale) * Time.deltaTime*5f;
			currentScale -= step2;
			if(currentScale <= PlayerControlConfig.minScale)
				currentScale = PlayerControlConfig.minScale;
			
			outputValue = 1.0f - (currentScale-PlayerControlConfig.minScale)/(PlayerControlConfig.maxScale-PlayerControlConfig.minScale);
			
			texRect.height = tmpHeight*currentScale;
			texRect.y = MaxY-texRect.height;
		}
	}
	
	void On_TouchUp(Gesture gesture)
	{
		if (gesture.fingerIndex == brakeFingerIndex)
		{
			
			brakeFingerIndex = -1;
			
			// After this, LateUpdate recomputes the output from the recovering scale every frame
			// until the scale reaches maxScale, where the output is 0.
			outputValue = 0.0f;
			
			isDraged = false;
		}
	}
	
	void LateUpdate()
	{
		if(!IsEnable)
		{
			return;
		}
		
		// Animates only while no finger holds the brake, using the same rates as the press.
		if(!isDraged)
		{
			if(texAlpha > PlayerControlConfig.minAlpha)
			{
				float step = (PlayerControlConfig.maxAlpha-PlayerControlConfig.minAlpha) * Time.deltaTime*5f;
				texAlpha -= step;
				if(texAlpha < PlayerControlConfig.minAlpha)
					texAlpha = PlayerControlConfig.minAlpha;
			}
			
			float step2 = (1f-PlayerControlConfig.minScale) * Time.deltaTime*5f;
			currentScale += step2;
			if(currentScale >= PlayerControlConfig.maxScale)
				currentScale = PlayerControlConfig.maxScale;
			
			outputValue = 1.0f - (currentScale-PlayerControlConfig.minScale)/(PlayerControlConfig.maxScale-PlayerControlConfig.minScale);
			
			texRect.height = tmpHeight*currentScale;
			texRect.y = MaxY-texRect.height;
		}
	}
	
	void OnGUI()
	{
		if(!IsEnable)
		{
			return;
		}
		
		GUI.depth = guiDepth;
		
		if( showDebugArea && Application.isEditor)
		{
			GUI.Box(brakeRect,"");
		}
		
		if(isActivated)
		{
			if(Application.isPlaying)
			{
				// Alpha is restored only when it still holds exactly the inactive value set in the
				// branch below.
				if(texAlpha == PlayerControlConfig.NotActivatedAlpha)
				{
					texAlpha = PlayerControlConfig.minAlpha;
				}
				EasyTouch.RemoveReservedArea(brakeRect); 
				EasyTouch.AddReservedArea(brakeRect);
			}
		}
		else
		{
			if(Application.isPlaying)
			{
				texAlpha = PlayerControlConfig.NotActivatedAlpha;
				EasyTouch.RemoveReservedArea(brakeRect); 
			}
		}
		
		if( brakeCurrentTexture )
		{
			// GUI.color is restored after drawing so the alpha applies to this texture only.
			texColor = GUI.color;
			
			GUI.color = new Color(texColor.r,texColor.g,texColor.b,texAlpha);
			GUI.DrawTexture(texRect,brakeCurrentTexture);
			GUI.color = texColor;
		}
	}
	
	public void Reset()
	{
		setRect();
	}
}
