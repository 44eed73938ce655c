/*
 * Draws a vertical on-screen pedal, a background plus a knob, with immediate-mode GUI, and turns
 * EasyTouch finger drags into OutputValue between -1 and 1. SetRect lays out every rectangle, the
 * touch events capture one finger and move the knob, and LateUpdate slides the knob back to rest
 * once it is released. OnGUI draws the pedal and keeps its touch areas reserved, and the knob's
 * travel limits exist only after SetRect has run.
 */
using UnityEngine;

public class HandDrag : MonoBehaviour
{
	public bool resetFingerExit = false;

	public int FingerIndex = -1;

	public bool isLeftBegin = true;

	public int guiDepth = 0;
	public float pointx;
	public float pointy;
	public float width;

	public Texture2D normalTexture;////按钮纹理图
	public Texture2D bgTexture;////按钮纹理图

	private float scaleDrag = 1;
	private float scaleBg = 1;
	private float scaleDragToBgH = 1;

	public string callMethods = string.Empty;

	public Rect dragRect = new Rect(); ////响应触点拖拽的矩形区域
	private Rect bgRect = new Rect(); ////背景纹理绘制的矩形
	private Rect bgDragRect = new Rect(); ////背景响应触点拖拽的矩形区域
	public Rect padelRect = new Rect(); ////按钮纹理绘制的矩形区域
	// The areas as last reserved with EasyTouch, which only removes an area equal to one it holds.
	private Rect reservedDragRect = new Rect();
	private Rect reservedBgDragRect = new Rect();

	public float VariableSpeedValue = 30;

	public bool isDraged;
	private bool enable = true;
	public bool showDebugArea = true;
	public bool isActivated = true;
	private bool isCanMove;
	public bool autoMatic = true;


	/// <summary>
	/// Knob top y limits in GUI pixels, where y grows downward; startY is the rest position midway
	/// between them.
	/// </summary>
	private float startY;
	private float minHeight;
	private float maxHeight;

	private Vector2 touchPosition;


	private float dpi;
	private float outputValue;

	private float alltime = 0.3f;//回位时间
	private float moveSpeed;

	private float texAlpha = 1;

	private Color texColor;

	public bool IsEnable
	{
		get { return enable; }
		set { enable = value; }
	}

	public float OutputValue
	{
		get { return outputValue; }
		set { outputValue = value; }
	}

	public void setEnable(bool b)
	{
		IsEnable = b;
	}

	void Awake()
	{
		scaleDrag = (float)normalTexture.width / normalTexture.height;
		scaleBg = (float)bgTexture.width / bgTexture.height;
		VariableSpeedValue = 30;
		SetRect();
	}
	public void SetRect(float x, float y, float w)
	{
		this.pointx = x;
		this.pointy = y;
		this.width = w;
		SetRect();
	}
	public void SetRect()
	{
		// Settings are in dpi units: pointx is measured from the left edge, or from the right in
		// LEFT direction, and pointy from the bottom, and big screens double every distance. With
		// width 1, dpi 100 and a 1:2 background texture, bgRect is 100 by 200 pixels.
		dpi = MathTools.dpi;

		bgRect.width = width * dpi;
		bgRect.height = bgRect.width / scaleBg;
		if (PlayerControlConfig.playerControlDirection == PlayerControlDirection.LEFT)
		{
			bgRect.x = Screen.width - pointx * dpi - bgRect.width * 0.5f;
		}else
		{
			bgRect.x = pointx * dpi - bgRect.width * 0.5f;
		}
		bgRect.y = Screen.height - pointy * dpi - bgRect.height * 0.5f;

		if(MathTools.IsBigScreen())
		{
			bgRect.width = width * dpi * 2;
			bgRect.height = bgRect.width / scaleBg;
			if (PlayerControlConfig.playerControlDirection == PlayerControlDirection.LEFT)
			{
				bgRect.x = Screen.width - pointx * dpi * 2 - bgRect.width * 0.5f;
			}else
			{
				bgRect.x = pointx * dpi * 2 - bgRect.width * 0.5f;
			}
			bgRect.y = Screen.height - pointy * dpi * 2 - bgRect.height * 0.5f;
		}


		// The background touch area is 1.7 times wider and 1.3 times taller than the drawn
		// background, and centred on it.
		bgDragRect.width = bgRect.width * 1.7f;
		bgDragRect.height = bgRect.height * 1.3f;
		bgDragRect.x = bgRect.x + bgRect.width * 0.5f - bgDragRect.width * 0.5f;
		bgDragRect.y = bgRect.y + bgRect.height * 0.5f - bgDragRect.height * 0.5f;

		// The knob is 1.3 times the background width and starts centred on the background's top
		// edge, which becomes minHeight.
		padelRect.width = bgRect.width * 1.3f;
		padelRect.height = padelRect.width / scaleDrag;
		padelRect.x = bgRect.x + bgRect.width * 0.5f - padelRect.width * 0.5f;
		padelRect.y = bgRect.y - padelRect.height * 0.5f;
		SetDragRect();

		// Travel spans the background height: with bgRect.y 500, height 200 and knob height 40,
		// minHeight is 480, maxHeight 680 and startY 580.
		minHeight = padelRect.y;
		maxHeight = bgRect.y + bgRect.height - padelRect.height * 0.5f;
		startY = (minHeight + maxHeight) * 0.5f;
		padelRect.y = startY;
	}

	void Update()
	{
		// Recomputed every frame so the knob's touch area follows the knob as it moves.
		SetDragRect();
	}

	private void SetDragRect()
	{
		dragRect.width = padelRect.width * 1.5f;
		dragRect.height = padelRect.height * 1.5f;
		dragRect.x = padelRect.x + padelRect.width / 2 - dragRect.width / 2;
		dragRect.y = padelRect.y + padelRect.height / 2 - dragRect.height / 2;
	}

	void OnEnable()
	{
		EasyTouch.On_TouchStart += On_TouchStart;
		EasyTouch.On_TouchDown += On_TouchDown;
		EasyTouch.On_TouchUp += On_TouchUp;
	}
	void OnDisable()
	{
		TouchUp();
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
			EasyTouch.RemoveReservedArea(reservedDragRect);
			EasyTouch.RemoveReservedArea(reservedBgDragRect);
		}
	}
	private void On_TouchStart(Gesture gesture)
	{
		// A touch on the knob area captures the finger and allows dragging; a touch on the
		// background area only captures it, so the knob stays put and is not sent back to rest.
		if (gesture.IsInRect(dragRect, true))
		{
			if (IsEnable && isActivated)
			{
				FingerIndex = gesture.fingerIndex;
				isDraged = true;
				isCanMove = true;
				touchPosition = gesture.position;
			}
		}
		if (gesture.IsInRect(bgDragRect, true))
		{
			if (IsEnable && isActivated)
			{
				FingerIndex = gesture.fingerIndex;
				isDraged = true;
			}
		}
	}
	private void On_TouchDown(Gesture gesture)
	{
		if (isCanMove && IsEnable && isActivated)
		{
			if (gesture.fingerIndex == FingerIndex)
			{
				// The knob fades in at five alpha ranges per second, so with the 0.6 to 1 defaults
				// it reaches full opacity in 0.2 s.
				float speed = (PlayerControlConfig.maxAlpha - PlayerControlConfig.minAlpha) * Time.deltaTime * 5;

				texAlpha += speed;
				if(texAlpha > PlayerControlConfig.maxAlpha)
				{
					texAlpha = PlayerControlConfig.maxAlpha;
				}

				// Offset is measured from where the finger first touched; a positive offset raises
				// the knob toward minHeight, and the result is clamped to both limits.
				var offset = gesture.position.y - touchPosition.y;
				if (offset >= startY - minHeight)
				{
					padelRect.y = minHeight;
				}
				else if (offset <= startY - maxHeight)
				{
					padelRect.y = maxHeight;
				}
				else
				{
					padelRect.y = startY - offset;
				}
				// Output is +1 at minHeight, 0 at startY and -1 at maxHeight; with startY 580 and
				// a travel of 200, a knob y of 530 gives 0.5.
				outputValue = -((padelRect.y - startY) / ((maxHeight - minHeight) / 2));
			}
		}
	}
	private void On_TouchUp(Gesture gesture)
	{
		// A finger lifted while not activated is released too, so the knob springs back.
		if (gesture.fingerIndex == FingerIndex)
		{
			TouchUp();
		}
	}
	private void TouchUp()
	{
		// Clearing isDraged hands the knob to LateUpdate, which returns it to rest; OnDisable
		// calls this so that disabling the pedal drops any held finger.
		FingerIndex = -1;
		isDraged = false;
		isCanMove = false;
	}

	void LateUpdate()
	{
		if (!IsEnable)
		{
			return;
		}
		if (isDraged)
		{
			return;
		}
		if (padelRect.y == startY)
		{
			return;
		}
		if (texAlpha > PlayerControlConfig.minAlpha)
		{
			float speed = (PlayerControlConfig.maxAlpha - PlayerControlConfig.minAlpha) * Time.deltaTime * 5;

			if((texAlpha -= speed) < PlayerControlConfig.minAlpha)
			{
				texAlpha = PlayerControlConfig.minAlpha;
			}
		}

		float current;
		float deltaTime = 0;

		current = padelRect.y;
		deltaTime = Time.deltaTime;
		// The return speed covers half the travel in alltime, 0.3 s, and the knob snaps to startY
		// instead of overshooting; half a travel of 100 px with a 0.016 s frame moves about 5.3
		// px.
		moveSpeed = Mathf.Abs(maxHeight - startY) * deltaTime / alltime;

		if (current > startY)
		{
			if (current - moveSpeed <= startY)
			{
				padelRect.y = startY;
			}else
			{
				padelRect.y -= moveSpeed;
			}
		}
		else if (current < startY)
		{
			if (current + moveSpeed >= startY)
			{
				padelRect.y = startY;
			}else
			{
				padelRect.y += moveSpeed;
			}
		}
		outputValue = -((padelRect.y - startY) / ((maxHeight - minHeight) / 2));

	}

	void OnGUI()
	{
		if (IsEnable)
		{
			GUI.depth = guiDepth;
			if (showDebugArea && Application.isEditor)
			{
				GUI.Box(dragRect, string.Empty);
				GUI.Box(bgDragRect, string.Empty);
			}
			if(isActivated)
			{
				if(Application.isPlaying)
				{
					if(texAlpha < PlayerControlConfig.minAlpha)
					{
						texAlpha = PlayerControlConfig.minAlpha;
					}
					// The knob area moves, so both areas are swapped every frame, and the stored
					// copies are what a later removal must match.
					EasyTouch.RemoveReservedArea(reservedDragRect);
					EasyTouch.AddReservedArea(reservedDragRect = dragRect);
					EasyTouch.RemoveReservedArea(reservedBgDragRect);
					EasyTouch.AddReservedArea(reservedBgDragRect = bgDragRect);
				}
			}else
			{
				if(Application.isPlaying)
				{
					// An inactive pedal is drawn at NotActivatedAlpha and stops reserving its
					// touch areas.
					texAlpha = PlayerControlConfig.NotActivatedAlpha;
					EasyTouch.RemoveReservedArea(reservedDragRect);
					EasyTouch.RemoveReservedArea(reservedBgDragRect);
				}
			}


			if (bgTexture)//绘制背景纹理
			{
				// The alpha tint applies to this draw only; GUI.color is restored afterward.
				texColor = GUI.color;
				GUI.color = new Color(texColor.r, texColor.g, texColor.b, texAlpha);
				GUI.DrawTexture(bgRect, bgTexture);
				GUI.color = texColor;
			}
			if (normalTexture)//绘制按钮纹理
			{
				texColor = GUI.color;
				GUI.color = new Color(texColor.r, texColor.g, texColor.b, texAlpha);
				GUI.DrawTexture(padelRect, normalTexture);
				GUI.color = texColor;
			}
		}

	}

	public void Reset()
	{
		SetRect();
	}

}
