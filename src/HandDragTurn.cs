/*
 * Runs a horizontal slider drawn with IMGUI and driven by EasyTouch touch events, turning the
 * knob's position into an output value around zero. A touch that begins in dragRect or on the knob
 * claims a finger; only a touch that begins on the knob lets On_TouchDown move it. The knob then
 * follows the finger between minWidth and maxWidth. After release, LateUpdate slides it back to
 * startX and fades the textures. SetRect has to run first, as Awake does, because it sets every
 * rect and limit that the touch handlers read.
 */
using UnityEngine;

public class HandDragTurn : MonoBehaviour {
	public bool resetFingerExit = false;
	public  int guiDepth = 0;
	public float pointx = 0.0f;
	public float pointy = 0.0f;
	public float width = 0.0f;
	public float height = 0.0f;
	
	public Texture2D dragTexture;
	public Texture2D bgTexture;
	
	private bool isEnable = true;
	public bool showDebugArea = true;
	public bool isActivated = true;
	
	public Rect dragRect = new Rect();
	private Rect bgRect = new Rect();
	private Rect padelDragRect = new Rect();
	public Rect padelRect = new Rect();
	
	
	public bool isDraged = false;
	public bool autoMatic = true;
	
	/// <summary>
	/// Index of the finger that owns the control, or -1 when none does; move and release events
	/// from other fingers are ignored.
	/// </summary>
	public int FingerIndex = -1;
	/// <summary>
	/// A touch that begins in dragRect but off the knob marks the control dragged without setting
	/// this, so the knob holds still and does not return until release.
	/// </summary>
	private bool isCanMove = false;
	private float startX = 0.0f;
	private float minWidth = 0.0f;
	private float maxWidth = 0.0f;
	private float dpi = 1.0f;
	private float outputValue = 0.0f;
	
	private float scaleDrag = 1.0f;
	private float scaleBg = 1.0f;
	private float scaleDragToBgH = 1.0f;
	private Color texColor;
	public string callMethods = string.Empty;
	private float moveSpeed = 0.0f;
	public float VariableSpeedValue = 30.0f;
	/// <summary>
	/// Seconds the knob takes to slide back from a limit to startX.
	/// </summary>
	private float alltime = 0.3f;
	
	private float texAlpha = 1;
	
	public bool IsEnable
	{
		get { return isEnable; }
		// Disabling through this property also zeroes the output; setEnable below changes only the
		// flag.
		set{isEnable=value;
		if(!value)
		{outputValue=0.0f;}}
	}
	public float OutputValue
	{
		get { return outputValue; }
		set{outputValue=value;}

	}
	
	public void setEnable(bool b)
	{
		this.isEnable = b;
	}
	
	void Awake()
	{
		// Aspect ratios used by SetRect, read from both textures, so both need to be assigned
		// before Awake.
		scaleDrag = (float)dragTexture.width/dragTexture.height;
		scaleBg = (float)bgTexture.width/bgTexture.height;
		scaleDragToBgH = (float)dragTexture.height/bgTexture.height;
		VariableSpeedValue = 30f;
		texAlpha = PlayerControlConfig.minAlpha;
		SetRect();
	}
	
	public void SetRect(float x, float y, float w, float h)
	{
		pointx = x;
		pointy = y;
		width = w;
		height = h;
		SetRect();
	}
	
	public void SetRect()
	{
		dpi = MathTools.dpi;
		
		// Bar height follows the background's aspect; pointy counts up from the bottom because GUI
		// y grows downward. Example: width 1, dpi 100 and aspect 4 give a 100 by 25 bar.
		bgRect.width = width*dpi;
		bgRect.height = bgRect.width/scaleBg;
		if( PlayerControlConfig.playerControlDirection == PlayerControlDirection.LEFT )
		{
			bgRect.x = pointx*dpi-bgRect.width*0.5f;
		}
		else
		{
			bgRect.x = Screen.width-pointx*dpi-bgRect.width*0.5f;
		}

		bgRect.y = (Screen.height - pointy*dpi - (bgRect.height*0.5f));
		
		// Big screens recompute the same layout at double scale, replacing the values above.
		if(MathTools.IsBigScreen())
		{
			bgRect.width = width*dpi*2;
			bgRect.height = bgRect.width/scaleBg;
			
			if( PlayerControlConfig.playerControlDirection == PlayerControlDirection.LEFT )
			{
				bgRect.x = pointx*dpi*2-bgRect.width*0.5f;
			}
			else
			{
				bgRect.x = Screen.width-pointx*dpi*2-bgRect.width*0.5f;
			}

			bgRect.y = (Screen.height - pointy*dpi*2 - (bgRect.height*0.5f));
		}

		dragRect.width = bgRect.width*1.4f;
		dragRect.height = bgRect.height*2.3f;
		dragRect.x = bgRect.x + (bgRect.width - dragRect.width)*0.5f;
		dragRect.y = bgRect.y + (bgRect.height - dragRect.height)*0.5f;
		
		{
			padelRect.height = bgRect.height*scaleDragToBgH*1.2f;
			padelRect.width = padelRect.height*scaleDrag*1.2f;
			padelRect.x = bgRect.x + (bgRect.width - padelRect.width)*0.5f;
			padelRect.y = bgRect.y + (bgRect.height - padelRect.height)*0.5f;
		}


		// The knob may overhang each end by a quarter of its width. Example: a bar at x 0, width
		// 100, with knob width 20 gives minWidth -5, maxWidth 85 and rest position startX 40.
		minWidth = bgRect.x - padelRect.width*0.25f;
		Debug.Log("minWidth = " + minWidth);
		maxWidth = bgRect.x+bgRect.width-padelRect.width*0.75f;
		startX = (minWidth+maxWidth)*0.5f;
		padelRect.x = startX;
	}
	
	void OnEnable()
	{
		EasyTouch.On_TouchStart += On_TouchStart;
		EasyTouch.On_TouchDown += On_TouchDown;
		EasyTouch.On_TouchUp += On_TouchUp;
	}
	
	void OnDisable()
	{
		// The lift of a finger held now is not heard, so the knob is let go here.
		FingerIndex = -1;
		isDraged = false;
		isCanMove = false;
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
			EasyTouch.RemoveReservedArea(dragRect);
		}
	}
	
	void On_TouchStart(Gesture gesture)
	{
		if (gesture.IsInRect(dragRect, true) && isEnable && isActivated)
		{
			FingerIndex = gesture.fingerIndex;
			isDraged = true;
		}
		
		// Both tests can match one touch; a touch on the knob also enables movement.
		if (gesture.IsInRect(padelRect, true) && isEnable && isActivated)
		{
			FingerIndex = gesture.fingerIndex;
			isDraged = true;
			isCanMove = true;
		}
		
	}
	
	void On_TouchDown(Gesture gesture) 
	{
		if(isCanMove  && isEnable && isActivated && gesture.fingerIndex == FingerIndex)
		{
			// The step covers the whole alpha range in 0.2 s of holding.
			float step = (PlayerControlConfig.maxAlpha-PlayerControlConfig.minAlpha) * Time.deltaTime*5f;
			texAlpha += step;
			if(texAlpha > PlayerControlConfig.maxAlpha)
				texAlpha = PlayerControlConfig.maxAlpha;
			
			float pointX = gesture.position.x;
			// The knob's centre follows the finger, clamped to the limits; with the example
			// limits, knob x 85 gives output (85-40)/45 = 1 and x -5 gives -1.
			if(pointX < minWidth + padelRect.width*0.5f)
			{
				padelRect.x = minWidth;
			}
			else if(pointX >= maxWidth + padelRect.width*0.5f)
			{
				padelRect.x = maxWidth;
			}
			else
			{
				padelRect.x = pointX - padelRect.width*0.5f;
			}
			
			outputValue = 1.0f*(padelRect.x - startX)/((maxWidth - minWidth)*0.5f);
		}
	}
	
	void On_TouchUp(Gesture gesture)
	{
		if(gesture.fingerIndex == FingerIndex)
		{
			FingerIndex = -1;
			isDraged = false;
			isCanMove = false;
		}
	}
	
	void LateUpdate()
	{
		if(!isEnable) 
		{
			return;
		}
		
		if(isDraged)
		{
			return;
		}
		
		// Exact comparison holds because the return below snaps onto startX instead of passing it.
		if(padelRect.x == startX)
		{
			return;
		}
		
		if(texAlpha > PlayerControlConfig.minAlpha)
		{
			float step = (PlayerControlConfig.maxAlpha-PlayerControlConfig.minAlpha) * Time.deltaTime*5f;
			texAlpha -= step;
			if(texAlpha < PlayerControlConfig.minAlpha)
				texAlpha = PlayerControlConfig.minAlpha;
		}
		
		{
			float x = 0.0f;
			x = padelRect.x;
			
			float deltaTime = 0.0f;
			deltaTime = Time.deltaTime;
			// Example: a half-range of 45 and a 0.016 s frame give 45*0.016/0.3 = 2.4 units per
			// frame.
			moveSpeed = Mathf.Abs(maxWidth - startX) * deltaTime / alltime;
			if( x > startX )
			{
				if (x - moveSpeed <= startX)
				{
					padelRect.x = startX;
				} else
				{
					padelRect.x -= moveSpeed;
				}
				
			} 
			else if ( x < startX)
			{
				if (x + moveSpeed >= startX)
				{
					padelRect.x = startX;
				} else
				{
					padelRect.x += moveSpeed;
				}
			}
		}
		
		outputValue = 1.0f * (padelRect.x - startX) / ((maxWidth - minWidth) / 2.0f);
	}
	
	void OnGUI()
	{
		if(!isEnable) 
		{
			return;
		}
		GUI.depth = guiDepth;
		if(showDebugArea && Application.isEditor)
		{
			GUI.Box(dragRect,"");
			GUI.Box(padelRect,"");
		}
		if(isActivated)
		{
			// While activated, an alpha left below minAlpha by the inactive state is raised back
			// and dragRect stays registered with EasyTouch.
			if(Application.isPlaying)
			{
				if(texAlpha < PlayerControlConfig.minAlpha)
				{
					texAlpha = PlayerControlConfig.minAlpha;
				}
				EasyTouch.RemoveReservedArea(dragRect);
				EasyTouch.AddReservedArea(dragRect);
			}
		}
		else
		{
			if(Application.isPlaying)
			{
				texAlpha = PlayerControlConfig.NotActivatedAlpha;
				EasyTouch.RemoveReservedArea(dragRect);
			}
		}
		
		if(bgTexture)
		{
			// GUI.color is restored afterwards so only this texture takes texAlpha.
			texColor = GUI.color;
			GUI.color = new Color(texColor.r,texColor.g,texColor.b,texAlpha);
			GUI.DrawTexture(bgRect,bgTexture);
			GUI.color = texColor;
		}
		
		if(dragTexture)
		{
			texColor = GUI.color;
			GUI.color = new Color(texColor.r,texColor.g,texColor.b,texAlpha);
			GUI.DrawTexture(padelRect,dragTexture);
			GUI.color = texColor;
		}
	}
	
	public void Reset()
	{
		SetRect();
	}

}
