/*
 * Replay scrubber that runs while the game state is GameReplay. It steps the Player's recorded
 * frames backward or forward toward a target frame, and shows the position on a slider and a fill
 * bar. Holding the previous or next button sets a direction, which Update turns into a target one
 * frame away; dragging the thumb sets the target from the slider value instead. showLayer must run
 * first, because initLayer reads the total frame count and puts the cursor on the last frame.
 * Resume ends the replay and returns to play.
 */
using UnityEngine;

using UnityEngine.UI;

public class GameRePlayLayer : MonoBehaviour
{
    public UIButton m_ButtonPre;
    public UIButton m_ButtonNext;
    public UIButton m_ButtonResume;
    public UISlider m_Slider;
    public UISprite m_SliderThumb;
    public UISprite m_SliderFull;
    const float SLIDERFULL = 700;
    private int m_CountFrame;
    private int m_CurFrame;
    /// <summary>
    /// Frame the cursor moves toward. Update and OnSlidercChange set it, and updateFrame closes the
    /// gap.
    /// </summary>
    private int m_TargetFrame;
    public bool bReplay = false;

    /// <summary>
    /// -1 while Pre is held, 1 while Next is held, 0 otherwise.
    /// </summary>
    private int m_Move;
    void Awake()
    {
    }

    void Start()
    {
        UIEventListener.Get(m_ButtonPre.gameObject).onPress = OnPre;
        UIEventListener.Get(m_ButtonNext.gameObject).onPress = OnNext;
        UIEventListener.Get(m_ButtonResume.gameObject).onClick = OnResume;
        UIEventListener.Get(m_SliderThumb.gameObject).onPress = OnThumb;

        // Enlarges the thumb's hit box so it is easier to grab.
        m_SliderThumb.GetComponent<BoxCollider>().size = new Vector3(200, 200);

    }

    public void showLayer()
    {
        bReplay = true;
        Player.Instance().FollowCamera.bOnRoad = true;
        GameConfig.PlayerState = PlayerState.Pause;
        Singleton<GameStateManager>.instance.gameState = GameStateManager.GameState.GameReplay;
        initLayer();
        gameObject.SetActive(true);
    }

    public void hideLayer()
    {
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (Singleton<GameStateManager>.instance.gameState != GameStateManager.GameState.GameReplay)
        {
            return;
        }
        // A held button retargets one frame away from the current cursor on each update, clamped
        // to the range 1 to m_CountFrame.
        if (m_Move == -1)
        {
            m_TargetFrame = m_CurFrame;
            m_TargetFrame -= 1;
            if (m_TargetFrame <= 1)
            {
                m_TargetFrame = 1;
            }
        }
        else if (m_Move == 1)
        {            
            m_TargetFrame = m_CurFrame;
            m_TargetFrame += 1;
            if (m_TargetFrame >= m_CountFrame)
            {
                m_TargetFrame = m_CountFrame;
            }
        }
        updateFrame();
    }
    int stepMax = 10;
    void updateFrame()
    {
        // Steps a tenth of the gap per update, kept between 1 and 15. A gap of 37 gives 3, a gap
        // of 500 gives 15 and a gap of 5 gives 1. For gaps of 10 or more the step is at most a
        // tenth of the gap, and smaller gaps take one step, so the cursor never passes the target.
        stepMax = (int)(Mathf.Abs(m_TargetFrame - m_CurFrame) / 10f);
        if (stepMax >= 15)
        {
            stepMax = 15;
        }
        else if (stepMax <= 1)
        {
            stepMax = 1;
        }
        if (m_CurFrame > m_TargetFrame)
        {
            // Each step moves m_CurFrame and the Player's replay cursor together, so the two stay
            // in step.
            for (int i = stepMax; i > 0; i--)
            {
                --m_CurFrame;
                Player.Instance().LoadReplayInformation(Player.Instance().previousFrameInfo());
            }
        }
        else if(m_CurFrame < m_TargetFrame)
        {

            for (int i = stepMax; i > 0; i--)
            {
                ++m_CurFrame;
                Player.Instance().LoadReplayInformation(Player.Instance().nextFrameInfo());
            }
        }
        // The slider is written only while a button is held, so the code does not overwrite the
        // value during a thumb drag.
        if (m_Move != 0)
        {
            m_Slider.value = (float)m_CurFrame / m_CountFrame;
        }
        // Fill width as a share of 700. Frame 150 of 300 gives 350.
        int viewFull = (int)(((float)m_CurFrame / m_CountFrame) * SLIDERFULL);
        viewFull = Mathf.Max(0, viewFull);
        viewFull = Mathf.Min(700, viewFull);
        m_SliderFull.width = viewFull;


    }

    public void OnPre(GameObject obj, bool pressed)
    {
        if (pressed)
        {
            m_Move = -1;
        }
        else
        {
            m_Move = 0;
        }
        Debug.Log("OnPre" + m_Move);
    }

    public void OnNext(GameObject obj, bool pressed)
    {
        if (pressed)
        {
            m_Move = 1;
        }
        else
        {
            m_Move = 0;
        }
        Debug.Log("OnNext" + m_Move);
    }

    private void OnResume(GameObject obj)
    {
        Singleton<SoundControl>.instance.PlaySound(SoundEnum.ReLive);
        Player.Instance().EndReplay();
        Singleton<GameStateManager>.instance.gameState = GameStateManager.GameState.GamePlaying;
        GameTools.setButtonsEnable(GameUIManager.instance.m_GameLayer.gameObject, true);
        hideLayer();
        GameUIManager.instance.m_GameLayer.showLayer();
        // bReplay stays true for one more second after play resumes. The string must match
        // ControlState's name.
        Invoke("ControlState",1f);
        
    }

    public void ControlState()
    {
        bReplay = false;
    }
    
    public void OnThumb(GameObject obj, bool pressed)
    {
        Debug.Log("OnThumb pressed = " + pressed);
        m_isThumbPressed = pressed;
    }
    bool m_isThumbPressed = false;
    public void OnSlidercChange()
    {
        // Only a drag retargets. With 300 frames and a slider value of 0.5, the target is 150.
        if (m_isThumbPressed)
        { 
            m_TargetFrame = (int)(m_CountFrame * m_Slider.value);
        }
        
    }

    public void initLayer()
    {
        // Opens at the newest recorded frame with the slider full.
        m_Slider.value = 1;
        m_CountFrame = Player.Instance().Replay.CurrentTotalFrame();
        Debug.Log("获取回放的当前帧" + m_CountFrame);
        if (m_CountFrame <= 0)
        {
            Debug.LogError("m_CountFrame <= 0");
        }
        m_CurFrame = m_CountFrame;
        m_TargetFrame = m_CountFrame;
    }
}
