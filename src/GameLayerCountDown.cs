using UnityEngine;

/// <summary>
/// Level timer counting time used upward, and the star display derived from it.
/// </summary>
public class GameLayerCountDown : Singleton<GameLayerCountDown>
{
    public UILabel m_LabelCountDown;
    public UISprite[] m_SpriteStars;

    private float m_Time;//已经用的时间
    public float Time { 
		get { 
			return m_Time;
		} 
		set{
			// Setting Time refreshes the label and stars at once, not only on the next frame.
			m_Time=value;
			updateLabel();
			updateStars();
		}
	}
    /// <summary>
    /// 游戏关卡最长时间
    /// </summary>
    public static int[] TIMES = new int[] { 30, 35, 35, 55, 30, 45, 55, 65, 55, 55, 55, 65, 55, 65, 60, 85, 150, 105, 75, 120 };

    void Awake()
    {
        InitInstance();
    }
    
	void Start () {
		m_Time = 0;
		updateLabel ();
		updateStars ();
	}
	
	
	/// <summary>
	/// 更新时间的显示
	/// </summary>
	public void updateLabel(){
		m_LabelCountDown.text = GameTools.timeToString (Mathf.FloorToInt (m_Time));
	}
	/// <summary>
	/// 更新星级的显示
	/// </summary>
	public void updateStars(){
		int stars = GameTools.getStarNumber(GameConfig.Level, (int)m_Time);
		for (int i = 0; i < m_SpriteStars.Length; i++) {
		// Stars past the earned count fade out; a star with a TweenAlpha already present is not
		// restarted, and one fades back in only when its alpha is fully 0.
		if (stars <= i) {
			if(m_SpriteStars[i].GetComponent<TweenAlpha>()==null){
				TweenAlpha.Begin (m_SpriteStars [i].gameObject, 0.5f, 0);
			}
			}
		else if (m_SpriteStars[i].alpha == 0) {
				TweenAlpha.Begin (m_SpriteStars [i].gameObject, 0.5f, 1);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {

		if( Singleton<GameStateManager>.instance.gameState!=GameStateManager.GameState.GamePlaying)
		{
			return;		
		}
        
        // Time only advances in the playing state, so pause, countdown and results freeze it.
        m_Time += UnityEngine.Time.deltaTime;
		updateLabel ();
		updateStars ();
	}
}
