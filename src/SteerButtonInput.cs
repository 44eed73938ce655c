/*
 * Draws a pair of left and right steering buttons with immediate-mode GUI and turns held EasyTouch
 * fingers into steering through TouchUIManager.SetSteerInput. Each button remembers the finger
 * that started inside its touch area, and while that finger stays down the button shrinks from
 * maxScale toward minScale. The fraction shrunk is sent as steering, negative for left and
 * positive for right, and lifting the finger sends 0 and restores full size. SetRect, called from
 * Awake, lays out the drawn rectangles, the touch rectangles and the centre points that the
 * resizing depends on.
 */
using UnityEngine;

public class SteerButtonInput : MonoBehaviour {
	public int guiDepth = 0;
	public float x;
	public float y;
	public float width;
	public float height;
	public bool isLeftDraged;
	public bool isRightDraged;

	public Texture2D LeftButton;////按钮纹理图
	public Texture2D RightButton;////按钮纹理图

	private Rect TextureLeftRect = new Rect();////纹理绘制的矩形
	private Rect DragLeftRect = new Rect();////响应触点拖拽的矩形区域
	private Rect TextureRightRect = new Rect();////纹理绘制的矩形
	private Rect DragRightRect = new Rect();////响应触点拖拽的矩形区域

	private bool isEnable = true;
	public bool showDebugArea = true;
	public bool isActivated = true;

	private Color leftColor;
	private Color rightColor;

	/// <summary>
	/// -1 means no finger holds that button; one finger can own both buttons if it started where
	/// the two touch areas overlap.
	/// </summary>
	private int buttonLeftIndex = -1;//记录代表左按钮的手指序号
	private int buttonRightIndex = -1;//记录代表右按钮的手指序号

	/// <summary>
	/// Distance of each button centre from the shared x position, in the same dpi units as x.
	/// </summary>
	private float centerOffset = 0.4f;//两个按钮的中心点距离中间线的位置
	private float texLeftScale = 1f;//左侧按钮的图片宽高比
	private float texRightScale = 1f;//右侧按钮的图片宽高比


	private float leftAlpha = 1;
	private float rightAlpha = 1;
	private float leftScale = 1;
	private float rightScale = 1;

	/// <summary>
	/// Full-size button dimensions taken from SetRect; pressing scales these about the centre
	/// points.
	/// </summary>
	private float leftTempHeight;
	private float leftTempWidth;
	private float rightTempHeight;
	private float rightTempWidth;

	private Vector2 LeftCenterPoint;
	private Vector2 RightCenterPoint;

	public bool IsEnable
	{
		get { return isEnable; }
		set { isEnable = value; }
	}
	public int ButtonLeftIndex
	{
		get { return buttonLeftIndex; }
		set { buttonLeftIndex = value; }
	}
	public int ButtonRightIndex
	{
		get { return buttonRightIndex; }
		set { buttonRightIndex = value; }
	}

	void Awake()
	{
		// Both textures must be assigned by Awake, since their sizes are read here.
		texLeftScale = (float)LeftButton.width / LeftButton.height;
		texRightScale = (float)RightButton.width / RightButton.height;
		SetRect();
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

	private void UnsubscribeEvent()
	{
		EasyTouch.On_TouchStart -= On_TouchStart;
		EasyTouch.On_TouchDown -= On_TouchDown;
		EasyTouch.On_TouchUp -= On_TouchUp;
		if (Application.isPlaying)
		{
			EasyTouch.RemoveReservedArea(DragLeftRect);
			EasyTouch.RemoveReservedArea(DragRightRect);
		}
	}

	private void On_TouchStart(Gesture gesture)
	{
		// Starting inside a button's touch area claims that button for the finger when the buttons
		// are enabled and activated, replacing any earlier claim.
		if (gesture.IsInRect(DragLeftRect, true))
		{
			if (isEnable && isActivated)
			{
				ButtonLeftIndex = gesture.fingerIndex;
				isLeftDraged = true;
			}
		}
		if (gesture.IsInRect(DragRightRect, true))
		{
			if (isEnable && isActivated)
			{
				ButtonRightIndex = gesture.fingerIndex;
				isRightDraged = true;
			}
		}
	}
	private void On_TouchDown(Gesture gesture)
	{
		if (isEnable && isActivated)
		{
			if (gesture.fingerIndex == ButtonLeftIndex)
			{
				// Scale falls by 15 scale ranges per second, so with the 0.8 to 1 defaults a press
				// reaches full strength in about 0.067 s.
				float speed = (PlayerControlConfig.maxScale - PlayerControlConfig.minScale) * Time.deltaTime * 15;
				leftScale -= speed;
				if(leftScale < PlayerControlConfig.minScale)
				{
					leftScale = PlayerControlConfig.minScale;
				}
				// Press maps scale to 0..1: scale 1 gives 0, 0.9 gives 0.5 and 0.8 gives 1; the
				// left button sends it negated.
				float press = 1 - (leftScale - PlayerControlConfig.minScale) / (PlayerControlConfig.maxScale - PlayerControlConfig.minScale);
				// SetSteerInput is given one value per call, so with both buttons held the latest
				// event's value is the one last sent.
				TouchUIManager.Instance().SetSteerInput(-press);
				TextureLeftRect.height = leftTempHeight * leftScale;
				TextureLeftRect.width = leftTempWidth * leftScale;
				// The shrunk texture is recentred on the stored centre point so that it scales in
				// place.
				TextureLeftRect.x = LeftCenterPoint.x - TextureLeftRect.width * 0.5f;
				TextureLeftRect.y = LeftCenterPoint.y - TextureLeftRect.height * 0.5f;
			}
			if (gesture.fingerIndex == ButtonRightIndex)
			{
				float speed = (PlayerControlConfig.maxScale - PlayerControlConfig.minScale) * Time.deltaTime * 15;
				rightScale -= speed;
				if(rightScale < PlayerControlConfig.minScale)
				{
					rightScale = PlayerControlConfig.minScale;
				}
				float press = 1 - (rightScale - PlayerControlConfig.minScale) / (PlayerControlConfig.maxScale - PlayerControlConfig.minScale);
				TouchUIManager.Instance().SetSteerInput(press);
				TextureRightRect.height = rightTempHeight * rightScale;
				TextureRightRect.width = rightTempWidth * rightScale;
				TextureRightRect.x = RightCenterPoint.x - TextureRightRect.width * 0.5f;
				TextureRightRect.y = RightCenterPoint.y - TextureRightRect.height * 0.5f;
			}
		}
	}
	private void On_TouchUp(Gesture gesture)
	{
		// Releasing either button sends 0 even if the other is still held; that button's next
		// touch-down event sends its own value again.
		if (gesture.fingerIndex == ButtonLeftIndex)
		{
			ButtonLeftIndex = -1;
			TouchUIManager.Instance().SetSteerInput(0);
			isLeftDraged = false;
			leftScale = PlayerControlConfig.maxScale;
			TextureLeftRect.height = leftTempHeight * leftScale;
			TextureLeftRect.width = leftTempWidth * leftScale;
			TextureLeftRect.x = LeftCenterPoint.x - TextureLeftRect.width * 0.5f;
			TextureLeftRect.y = LeftCenterPoint.y - TextureLeftRect.height * 0.5f;
		}
		if (gesture.fingerIndex == ButtonRightIndex)
		{
			ButtonRightIndex = -1;
			TouchUIManager.Instance().SetSteerInput(0);
			isRightDraged = false;
			rightScale = PlayerControlConfig.maxScale;
			TextureRightRect.height = rightTempHeight * rightScale;
			TextureRightRect.width = rightTempWidth * rightScale;
			TextureRightRect.x = RightCenterPoint.x - TextureRightRect.width * 0.5f;
			TextureRightRect.y = RightCenterPoint.y - TextureRightRect.height * 0.5f;
		}
	}
	void OnGUI()
	{
		if (isEnable)
		{
			GUI.depth = guiDepth;
			if (showDebugArea && Application.isEditor)
			{
				GUI.Box(DragLeftRect, string.Empty);
				GUI.Box(DragRightRect, string.Empty);
			}

			if(isActivated)
			{
				if(Application.isPlaying)
				{
					if(leftAlpha != 1)
					{
						leftAlpha = 1;
					}
					if(rightAlpha != 1)
					{
						rightAlpha = 1;
					}
					// The touch areas are reserved again every frame, removed first so that each
					// is held only once.
					EasyTouch.RemoveReservedArea(DragLeftRect);
					EasyTouch.RemoveReservedArea(DragRightRect);
					EasyTouch.AddReservedArea(DragLeftRect);
					EasyTouch.AddReservedArea(DragRightRect);
				}
			}else
			{
				if(Application.isPlaying)
				{
					// An inactive pair is drawn at NotActivatedAlpha and gives up its reserved
					// areas.
					leftAlpha = PlayerControlConfig.NotActivatedAlpha;
					rightAlpha = PlayerControlConfig.NotActivatedAlpha;
					EasyTouch.RemoveReservedArea(DragLeftRect);
					EasyTouch.RemoveReservedArea(DragRightRect);
				}
			}
			if (LeftButton)
			{
				// The alpha tint applies to this draw only; GUI.color is restored afterward.
				leftColor = GUI.color;
				GUI.color = new Color(leftColor.r, leftColor.g, leftColor.b, leftAlpha);
				GUI.DrawTexture(TextureLeftRect, LeftButton);
				GUI.color = leftColor;
			}
			if (RightButton)
			{
				rightColor = GUI.color;
				GUI.color = new Color(rightColor.r, rightColor.g, rightColor.b, rightAlpha);
				GUI.DrawTexture(TextureRightRect, RightButton);
				GUI.color = rightColor;
			}
		}
	}
			
	/// <summary>
	/// Stores new layout settings, with offset replacing centerOffset, and rebuilds every
	/// rectangle.
	/// </summary>
	public void SetRect(float x, float y, float w, float h, float offset)
	{
		this.x = x;
		this.y = y;
		this.width = w;
		this.height = h;
		this.centerOffset = offset;
		SetRect();
	}
	public void SetRect()
	{
		float dpi = MathTools.dpi;
		// Big screens double every distance and size.
		if(MathTools.IsBigScreen())
		{
			TextureLeftRect.height = height * dpi * 2;
			TextureLeftRect.width = TextureLeftRect.height * texLeftScale;

			// In LEFT direction x is measured from the left edge, otherwise from the right edge,
			// and the two buttons sit centerOffset to either side of it; x 2, centerOffset 0.4 and
			// dpi 100 in LEFT direction put the centres at 160 and 240 pixels.
			if(PlayerControlConfig.playerControlDirection == PlayerControlDirection.LEFT)
			{
				TextureLeftRect.x = (x - centerOffset) * 2 * dpi - TextureLeftRect.width * 0.5f;
			}else
			{
				TextureLeftRect.x = Screen.width - x * 2 * dpi - centerOffset * 2 * dpi - TextureLeftRect.width * 0.5f;
			}
			// y is measured up from the screen bottom while GUI rectangles are placed from the
			// top, hence the subtraction from Screen.height.
			TextureLeftRect.y = Screen.height - y * dpi * 2 - TextureLeftRect.height / 2;

			TextureRightRect.width = TextureLeftRect.width;
			TextureRightRect.height = TextureLeftRect.height;
			if(PlayerControlConfig.playerControlDirection == PlayerControlDirection.LEFT)
			{
				TextureRightRect.x = (x + centerOffset) * 2 * dpi - TextureRightRect.width * 0.5f;
			}else
			{
				TextureRightRect.x = Screen.width - x * 2 * dpi + centerOffset * 2 * dpi - TextureRightRect.width * 0.5f;
			}
			TextureRightRect.y = Screen.height - y * dpi * 2 - TextureRightRect.height / 2;
		}else
		{
			TextureLeftRect.height = height * dpi;
			TextureLeftRect.width = TextureLeftRect.height * texLeftScale;

			if(PlayerControlConfig.playerControlDirection == PlayerControlDirection.LEFT)
			{
				TextureLeftRect.x = (x - centerOffset) * dpi - TextureLeftRect.width * 0.5f;
			}else
			{
				TextureLeftRect.x = Screen.width - x * dpi - centerOffset * dpi - TextureLeftRect.width * 0.5f;
			}
			TextureLeftRect.y = Screen.height - y * dpi - TextureLeftRect.height / 2;

			TextureRightRect.width = TextureLeftRect.width;
			TextureRightRect.height = TextureLeftRect.height;
			if(PlayerControlConfig.playerControlDirection == PlayerControlDirection.LEFT)
			{
				TextureRightRect.x = (x + centerOffset) * dpi - TextureRightRect.width * 0.5f;
			}else
			{
				TextureRightRect.x = Screen.width - x * dpi + centerOffset * dpi - TextureRightRect.width * 0.5f;
			}
			TextureRightRect.y = Screen.height - y * dpi - TextureRightRect.height / 2;
		}

		// Touch areas are 1.2 times the drawn size and centred on it, so a touch just outside the
		// image still counts.
		DragLeftRect.width = TextureLeftRect.width * 1.2f;
		DragLeftRect.height = TextureLeftRect.height * 1.2f;
		DragLeftRect.x = TextureLeftRect.x + (TextureLeftRect.width - DragLeftRect.width) * 0.5f;
		DragLeftRect.y = TextureLeftRect.y + (TextureLeftRect.height - DragLeftRect.height) * 0.5f;

		DragRightRect.width = TextureRightRect.width * 1.2f;
		DragRightRect.height = TextureRightRect.height * 1.2f;
		DragRightRect.x = TextureRightRect.x + (TextureRightRect.width - DragRightRect.width) * 0.5f;
		DragRightRect.y = TextureRightRect.y + (TextureRightRect.height - DragRightRect.height) * 0.5f;


		LeftCenterPoint.x = TextureLeftRect.x + TextureLeftRect.width * 0.5f;
		LeftCenterPoint.y = TextureLeftRect.y + TextureLeftRect.height * 0.5f;
		// Both buttons share one size, so the right button's size also serves as the left button's
		// full size.
		leftTempWidth = TextureRightRect.width;
		leftTempHeight = TextureRightRect.height;

		RightCenterPoint.x = TextureRightRect.x + TextureRightRect.width * 0.5f;
		RightCenterPoint.y = TextureRightRect.y + TextureRightRect.height * 0.5f;
		rightTempWidth = TextureRightRect.width;
		rightTempHeight = TextureRightRect.height;

		// Scales return to full size, so any shrink left from a held button is dropped by the new
		// layout.
		leftScale = 1;
		rightScale = 1;
	}
}
