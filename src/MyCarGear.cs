/*
 * Runs a two-state gear switch, forward or back, drawn with IMGUI and driven by EasyTouch. A touch
 * that begins in gearRect on the half opposite the current gear switches at once. Otherwise a
 * vertical drag past a threshold switches, upward to forward and downward to back. canChange
 * allows one switch per touch. OnGUI chooses the texture from _outputValue, which DragUp, DragDown
 * and the OutputValue setter keep in step with curState.
 */
using UnityEngine;

public class MyCarGear : MonoBehaviour {

	private bool isEnable = true;
	public bool showDebugArea = true;
	public bool isActivated = true;
	public float pointx = 0.0f;
	public float pointy = 0.0f;

	public float gearWidth = 0.0f;
	public float gearHeight = 0.0f;

	public Texture2D forwardGearTextureNormal;
	public Texture2D backGearTextureNormal;
	
	private Texture2D gearCurrentTexture;
	
	public bool isDraged = false;
	public int guiDepth = 10;
	
	public Rect texRect = new Rect();
	public Rect gearRect = new Rect();
	
	private Color texColor;
	private AutoMaticState _outputValue;
	/// <summary>
	/// Starts as FORWARD, the enum's first member, until a touch or the OutputValue setter changes
	/// it.
	/// </summary>
	private STATE curState;

	private Vector2 tempVector;
	private Vector2 curVector;
	
	/// <summary>
	/// Allows at most one gear change per touch and is cleared as soon as a change happens.
	/// </summary>
	private bool canChange = false;
	private int frame = 0;
	
	private float texScale = 1.0f;
	public int gearFingerIndex = -1;
	
	private float texAlpha = 1;
	
	public bool IsEnable
	{
		get { return isEnable; }
		set{isEnable=value;}
	}
	
	public AutoMaticState OutputValue
	{
		get { return _outputValue; }
		// Setting the value also updates curState, so later touches compare against the new gear.
		set{
			_outputValue=value;
			if(_outputValue == AutoMaticState.Back)
			{
				DragDown();
			}
			else if(_outputValue == AutoMaticState.Forword)
			{
				DragUp();
			}
		}
		
	}

	void Awake()
	{
		texScale = (float)forwardGearTextureNormal.width/forwardGearTextureNormal.height;
		setRect();
		
		gearCurrentTexture = forwardGearTextureNormal;
	}

	public void setRect(float x, float y, float w, float h)
	{
		pointx = x;
		pointy = y;
		gearWidth = w;
		gearHeight = h;
		setRect();
	}
	
	public void setRect()
	{
		float dpi = MathTools.dpi;
		
		texRect.height = gearHeight*dpi;
		texRect.width = texRect.height *texScale;
		
		if( PlayerControlConfig.playerControlDirection == PlayerControlDirection.LEFT )
		{
			texRect.x = Screen.width-pointx*dpi-texRect.width/2;
		}
		else
		{
			texRect.x = pointx*dpi-texRect.width/2;
		}
		
		texRect.y = Screen.height- pointy*dpi - texRect.height/2;
		// Example: a height of 1080 at dpi 200 gives 5.4, so the doubled layout is used.
		if(Screen.height/dpi > 4.0f)//是寬螢幕
		{
			texRect.height = gearHeight*dpi*2;
			texRect.width = texRect.height * texScale;
			if( PlayerControlConfig.playerControlDirection == PlayerControlDirection.LEFT )
			{
				texRect.x = Screen.width-pointx*dpi*2-texRect.width/2;
			}
			else
			{
				texRect.x = pointx*dpi*2-texRect.width/2;
			}

			texRect.y = Screen.height- pointy*dpi*2 - texRect.height/2;
		}
		
		gearRect.width = texRect.width*1.2f;
		gearRect.height = texRect.height*1.2f;
		gearRect.x = texRect.x+(texRect.width-gearRect.width)*0.5f;
		gearRect.y = texRect.y+(texRect.height-gearRect.height)*0.5f;
	}
	
	
	void Start()
	{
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
			EasyTouch.RemoveReservedArea(gearRect);
		}
		
	}

	void On_TouchStart(Gesture gesture)
	{
		if (gesture.IsInRect(gearRect, true) && isEnable && isActivated)
		{
			gearFingerIndex = gesture.fingerIndex;
			isDraged = true;
			
			tempVector = gesture.position;
			canChange = true;
			if(curState == STATE.FORWARD)
			{
				// Converts the rect's centre from GUI coordinates, which grow downward, to touch
				// coordinates measured from the bottom. Example: Screen.height 800, gearRect.y 600
				// and height 100 put the centre at 150, so a touch at y 100 in forward gear shifts
				// to back at once.
				if(tempVector.y < Screen.height-(gearRect.y+gearRect.height/2))
				{
					DragDown();
					canChange = false;
				}
			}
			else
			{
				if(tempVector.y > Screen.height-(gearRect.y+gearRect.height/2))
				{
					DragUp();
					canChange = false;
				}
			}
		}
	}
	
	void On_TouchDown(Gesture gesture)
	{
		if(isEnable && isActivated && gesture.fingerIndex == gearFingerIndex)
		{
			if(!canChange)
			{
				return;
			}
			
			curVector = gesture.position;
			
			float deltaY = (curVector.y - tempVector.y);
			// The threshold is a tenth of MathTools.dpi, so dpi 160 needs a drag of more than 16
			// pixels.
			if(Mathf.Abs(deltaY) > 0.1*MathTools.dpi)
			{
				if(deltaY > 0)
				{
					DragUp();
					canChange = false;
				}
				else if(deltaY < 0)
				{
					DragDown();
					canChange = false;
				}
			}
		}
	}

	private void DragUp()
	{
		curState = STATE.FORWARD;
		_outputValue = AutoMaticState.Forword;
	}
	
	private void DragDown()
	{
		curState = STATE.BACK;
		_outputValue = AutoMaticState.Back;
	}

	void On_TouchUp(Gesture gesture)
	{
		if (gesture.fingerIndex == gearFingerIndex)
		{
			if(curState == STATE.FORWARD)
			{
				gearCurrentTexture = forwardGearTextureNormal;
			}
			else
			{
				gearCurrentTexture = backGearTextureNormal;
			}
			gearFingerIndex = -1;
			
			isDraged = false;
		}
	}
	
	void OnGUI()
	{
		if(!isEnable) 
		{
			return;
		}
		
		// The texture follows _outputValue on each GUI call, so a change from a touch or from the
		// setter shows on the next draw.
		if( _outputValue == AutoMaticState.Forword )
		{
			gearCurrentTexture = forwardGearTextureNormal;
		}
		else if(_outputValue == AutoMaticState.Back)
		{
			gearCurrentTexture = backGearTextureNormal;
		}
		
		GUI.depth = guiDepth;
		
		// setRect runs on every GUI call here, so edited position fields show at once in the
		// editor.
		if(showDebugArea && Application.isEditor)
		{
			setRect();
			GUI.Box(gearRect,"");
		}
		
		if(isActivated)
		{
			if(Application.isPlaying)
			{
				if(texAlpha == PlayerControlConfig.NotActivatedAlpha)
				{
					// On re-activation the alpha returns to full opacity.
					texAlpha = 1;
				}
				EasyTouch.RemoveReservedArea(gearRect); 
				EasyTouch.AddReservedArea(gearRect);
			}
		}
		else
		{
			if(Application.isPlaying)
			{
				texAlpha = PlayerControlConfig.NotActivatedAlpha;
				EasyTouch.RemoveReservedArea(gearRect); 
			}
		}
		
		if(gearCurrentTexture)
		{
			texColor = GUI.color;
			GUI.color = new Color(texColor.r,texColor.g,texColor.b,texAlpha);
			GUI.DrawTexture(texRect,gearCurrentTexture);
			GUI.color = texColor;
		}
		
	}

	public void Reset()
	{
		// Returns the control to forward gear and its texture.
		curState = STATE.FORWARD;
		gearCurrentTexture = forwardGearTextureNormal;
		DragUp();
	}
	
	enum STATE{FORWARD,BACK};

}
