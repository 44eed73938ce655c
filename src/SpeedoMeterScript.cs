/*
 * Draws a dial with a rotating needle and three digits for the player's forward speed. Start sizes
 * everything in inches, UpdateSettings multiplies by dpi into screen rectangles, Update smooths
 * speed into an angle and digits, and OnGUI draws them. Start must run before Update, since it
 * rescales maximumDegrees once.
 */
using UnityEngine;

public class SpeedoMeterScript : MonoBehaviour
{
	public GUISkin mySkin;
	public Vector2 compassSize = new Vector2(2.0f, 2.0f);
	private Vector2 needleSize;
	private Vector2 numberSize = new Vector2(0.15f, 0.15f);
	private Vector2 numberScreenSize;
	
	private Vector2 pos = new Vector2(0, 0);
	public float screenPosX = 0.15f;
	public float screenPosY = 0.9f;

	private Rect compassRect;
	private Rect needleRect;

	private int digitOne;
	private int digitTwo;
	private int digitThree;
	private Rect digitOneRect;
	private Rect digitTwoRect;
	private Rect digitThreeRect;
	public Texture2D compassTexture;
	public Texture2D needleTexture;
	public float angle;

	private Vector2 pivot;

	private float halfSize = 0.5f;
	private float xCenterPos = 0.51f;
	private float yCenterPos = 0.83f;

    public Rigidbody playerRigidbody;

    float magnitude;

    private float percentage = 100.0f;
    private float startingAngle = -120;
    private float maximumDegrees = 240;
    private float currentValue = 120;
    private float capValue = 240;
	private float dpi = 96f;
	// Use this for initialization
	void Start()
	{
		// 兼容IOS6.0其它版本
		if(Screen.dpi != 0) {
			// Screen.dpi reports 0 when unknown, so 96 stays as the fallback.
			dpi = Screen.dpi;
		}
		if(MathTools.IsBigScreen()){
			Debug.Log (999);
			compassSize = compassSize * 2;
			needleSize    = needleSize * 2;
			numberSize = numberSize * 1f;
		}

		float xSize = needleTexture.width / (float)needleTexture.height;
		// Sizes are in inches: with compassSize.y 2 the needle is 0.986 inch long, and its width
		// keeps the texture's aspect ratio.
		needleSize.y   = compassSize.y * 0.986f * 0.5f;	
		needleSize.x   = needleSize.y * xSize;
		
		// At 96 dpi and default sizes each digit box is 2 × 0.15 × 96 = 28.8 pixels, so the font
		// size becomes 28.
		numberScreenSize = new Vector2(compassSize.x * numberSize.x * dpi, compassSize.y * numberSize.y * dpi);
		
		mySkin.label.fontSize = (int)numberScreenSize.x;
		
		// 240 becomes 2.4, which with percentage 100 makes the target angle -120 + speed: 0 gives
		// -120, 120 gives 0, 240 gives 120 degrees.
		maximumDegrees = maximumDegrees * 0.01f;
		UpdateSettings();
	}
	
	private void UpdateSettings()
	{
		pos = GUIUtility.ScreenToGUIPoint(new Vector2(transform.localPosition.x, transform.localPosition.y));
		pos = new Vector2(Screen.width * screenPosX, Screen.height * screenPosY);
		// Puts the dial centre 0.6 × compassSize.x inches left of the right edge and 0.1 inch
		// below the top; at 96 dpi and width 2, x = Screen.width - 115.2, y = 9.6.
		pos = new Vector2(Screen.width - 0.6f * dpi * compassSize.x, dpi * 0.1f);
		
		needleRect = new Rect(pos.x - needleSize.x * halfSize * dpi, 
		                      pos.y + needleSize.y * 0.15f * dpi, 
		                      needleSize.x * dpi, 
		                      needleSize.y * dpi);
		
		pivot = new Vector2(needleRect.xMin + needleRect.width * xCenterPos, 
		                    needleRect.yMin + needleRect.height * yCenterPos);
		
		compassRect = new Rect(pos.x - compassSize.x * 0.5f * dpi, 
		                       pos.y, compassSize.x * dpi, compassSize.y * dpi);
		
		// The digits start at -0.15, -0.05 and +0.05 compass widths from the centre, 0.6 of the
		// dial height down.
		digitOneRect = new Rect(pos.x - compassSize.x * dpi * 0.15f, 
		                        pos.y + compassSize.y * dpi * 0.6f, 
		                        numberScreenSize.x, numberScreenSize.y);
		
		digitTwoRect = new Rect(pos.x - compassSize.x * dpi * 0.05f, 
		                        pos.y + compassSize.y * dpi * 0.6f, 
		                        numberScreenSize.x, numberScreenSize.y);
		
		digitThreeRect = new Rect(pos.x - compassSize.x * dpi * -0.05f, 
		                          pos.y + compassSize.y * dpi * 0.6f, 
		                          numberScreenSize.x, numberScreenSize.y);
	}
	
	void Update()
	{
		if(Singleton<GameStateManager>.instance.gameState != GameStateManager.GameState.GamePlaying)
		{
			return;
		}

        if (playerRigidbody == null)
        {
            return;
        }

		// Only the forward component counts, so sideways sliding leaves the dial still and
		// reversing reads as positive speed.
		float speed = Mathf.Abs(Vector3.Dot(playerRigidbody.velocity, playerRigidbody.transform.forward) * 6);
		
		magnitude = Mathf.Lerp(magnitude, speed, 0.2f);
		// A fixed 0.2 per frame eases both values; the target is not capped, so speed 300 points
		// the needle at 180 degrees.
		angle = Mathf.Lerp (angle, startingAngle + ((speed / capValue) * percentage) * maximumDegrees, 0.2f);

        // Splits the smoothed speed into hundreds, tens and ones: 187.6 gives 1, 8, 7, and 1234
        // wraps to 2, 3, 4.
        digitOne = (int)Mathf.Floor((magnitude / Mathf.Pow(10, 2)) % 10);
        digitTwo = (int)Mathf.Floor((magnitude / Mathf.Pow(10, 1)) % 10);
        digitThree = (int)Mathf.Floor((magnitude / Mathf.Pow(10, 0)) % 10);

	}

    void OnGUI()
    {
		GUI.skin = mySkin;
		
		UpdateSettings();
		
		GUI.DrawTexture(compassRect, compassTexture);
		
		//save original matrix
		Matrix4x4 matrixBackup = GUI.matrix;
		GUIUtility.RotateAroundPivot(angle, pivot);
		GUI.DrawTexture(needleRect, needleTexture);
		
		//restore since we only need to rotate the needle
		GUI.matrix = matrixBackup;

        GUIStyle style = new GUIStyle();
        style.normal.background = null;
        style.normal.textColor = new Color(1, 0, 0);    //设置字体颜色
        style.fontSize = 40;
        GUILayout.BeginArea(digitOneRect);
        GUILayout.Label("" + digitOne.ToString("f0"));
        GUILayout.EndArea();

        GUILayout.BeginArea(digitTwoRect);
        GUILayout.Label("" + digitTwo.ToString("f0"));
        GUILayout.EndArea();

        GUILayout.BeginArea(digitThreeRect);
        GUILayout.Label("" + digitThree.ToString("f0"));
        GUILayout.EndArea();
		
    }
}
