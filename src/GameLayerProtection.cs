/*
 * Runs a five-second shield. startProtection shows the widget, fills its ring and sets
 * IsInProtection. Update advances the timer only during GamePlaying, so other states pause it.
 */
using UnityEngine;

public class GameLayerProtection : Singleton<GameLayerProtection>
{
    public UISprite m_SpriteRound;

    private bool m_isInProtection;
    /// <summary>
    /// 防护罩
    /// </summary>
    public bool IsInProtection { 
		get{

			return m_isInProtection;
		}
		set{
		
			m_isInProtection=value;
		
		}
	}

    private float m_curTime;//当前值
    private const float TIMECOUNT = 5;//时间
    void Awake()
    {
        InitInstance();
    }
    void Start()
    {
        gameObject.SetActive(false);

    }

    /// <summary>
    /// 启动防护罩
    /// </summary>
    public void startProtection()
    {
        gameObject.SetActive(true);
        m_SpriteRound.fillAmount = 1;
        m_curTime = 0;
        m_isInProtection = true;
    }
    // Update is called once per frame
	void Update () {
		if (Singleton<GameStateManager>.instance.gameState == GameStateManager.GameState.GamePlaying) {
			m_curTime += Time.deltaTime;
			if (m_curTime >= TIMECOUNT) {
				m_curTime = TIMECOUNT;
				gameObject.SetActive (false);
				m_isInProtection = false;
			}
			// fillAmount falls linearly, for example to 0.5 after 2.5 seconds; at 5 seconds the
			// widget deactivates and IsInProtection clears.
			m_SpriteRound.fillAmount = 1 - m_curTime / TIMECOUNT;
		}
	}
}
