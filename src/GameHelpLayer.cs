/*
 * Shows a three-page help panel whose pages sit 1320 units apart inside a scroll view moved by a
 * SpringPanel. showLayer resets to page 0, snaps the panel there and pauses the player. The arrow
 * buttons change m_PageIndex and let the spring animate to the new page. Update reads the spring's
 * target back into m_PageIndex, so the arrows and page hints also follow drags. Closing leads to
 * the game layer on first login and to the pause layer otherwise.
 */
using UnityEngine;

public class GameHelpLayer : MonoBehaviour {

	public UIButton m_ButtonClose;
	public UIButton m_ButtonPre;
	public UIButton m_ButtonNext;
    public GameObject[] cns;
    public GameObject[] ens;
    public GameObject[] hints;

    /// <summary>
    /// Page n sits at x = -1320 * n, so these constants must match the laid-out pages.
    /// </summary>
    private const int m_PageWidth = 1320;
	private const int m_PageNum = 3;//总页数

	private int m_PageIndex;
	public UIScrollView m_UIScrollView;
	private SpringPanel m_SpringPanel;


    void Awake () {
  
	}
	void Start(){
		UIEventListener.Get(m_ButtonClose.gameObject).onClick = OnClose;
		UIEventListener.Get(m_ButtonPre.gameObject).onClick = OnPrePage;
		UIEventListener.Get(m_ButtonNext.gameObject).onClick = OnNextPage;
		m_ButtonNext.gameObject.SetActive(false);
		m_ButtonPre.gameObject.SetActive(false);
        Init();    
	}
    



    /// <summary>
    /// If index is out of range, every hint is set to black.
    /// </summary>
    public void ShowHint(int index)
    {   
        for (int i = 0; i < hints.Length; i++)
        {
            if (i == index)
            {
                hints[i].GetComponent<UISprite>().spriteName = "hint-white";
            }
            else
            {
                hints[i].GetComponent<UISprite>().spriteName = "hint-black";
            }
        
        }
    
    }
    /// <summary>
    /// Only Chinese and English are handled; any other language leaves both sets of objects
    /// unchanged.
    /// </summary>
    public void Init() {

        if (GameConfig.m_language == GameLanguage.CHINESE)
        {
            foreach (var obj in ens)
            {
                obj.SetActive(false);
            }

            foreach (var  obj in cns)
            {
                obj.SetActive(true);
            }
        }
        else if (GameConfig.m_language == GameLanguage.ENGLISH)
        {

            foreach (var obj in ens)
            {
                obj.SetActive(true);
            }

            foreach (var obj in cns)
            {
                obj.SetActive(false);
            }
        
        }
        
    }
	public void hideLayer(){
		gameObject.SetActive (false);
	}

	public void showLayer(){
		Singleton<GameStateManager>.instance.gameState = GameStateManager.GameState.GameHelp;
		gameObject.SetActive (true);
		m_PageIndex=0;
		// SetToTarget sets straightTarget and jumps straight to it. updatePage instead sets target
		// and lets the spring animate.
		SetToTarget ();
		Player.Instance().GamePause();
	}
	
	private void OnClose(GameObject obj){
        // The first-login flag is cleared only on this path, so only the first close leads
        // straight into play.
        if (GameSave.instance.m_gameData.BFirstLogin)
        {
            GameUIManager.instance.m_GameLayer.showLayer();
            GameSave.instance.m_gameData.BFirstLogin = false;
        }
        else
        {
            GameUIManager.instance.m_GamePauseLayer.showLayer();
        }
        hideLayer();
	}

	void Update(){
		// While the layer sits at an x above 500, page tracking is skipped.
		if (transform.localPosition.x > 500f) {
			
			return ;
		}
		if (m_SpringPanel==null) {
			m_SpringPanel=m_UIScrollView.GetComponent<SpringPanel>();
		}
		if (m_SpringPanel!=null && m_SpringPanel.enabled) {
			// Example: a target x of -2640 gives 2640 / 1320 = 2, the last page, which hides Next
			// and shows Pre. Integer division truncates partial offsets.
			m_PageIndex=Mathf.RoundToInt(-m_SpringPanel.target.x) / m_PageWidth ;
			if (m_PageIndex==0) {
				if (m_ButtonPre.gameObject.activeSelf) {
					m_ButtonPre.gameObject.SetActive(false);
				}
			}else{
				if (!m_ButtonPre.gameObject.activeSelf) {
					m_ButtonPre.gameObject.SetActive(true);
				}
			}
			if (m_PageIndex==(m_PageNum-1)) {
				if (m_ButtonNext.gameObject.activeSelf) {
					m_ButtonNext.gameObject.SetActive(false);
				}
			}else{
				if (!m_ButtonNext.gameObject.activeSelf) {
					m_ButtonNext.gameObject.SetActive(true);
				}
			}
          ShowHint(m_PageIndex);
		}
	}

	private void OnPrePage(GameObject obj){
		// These guards keep m_PageIndex within 0..m_PageNum-1. Button visibility is then
		// recomputed from the new index.
		if (m_PageIndex==0) {
			return;
		}
		m_PageIndex--;

		m_ButtonPre.gameObject.SetActive (m_PageIndex != 0);
		m_ButtonNext.gameObject.SetActive (m_PageIndex != (m_PageNum - 1));
		updatePage();
	}
	
	private void OnNextPage(GameObject obj){
		if (m_PageIndex==(m_PageNum-1)) {
			return;
		}
		m_PageIndex++;

		m_ButtonPre.gameObject.SetActive (m_PageIndex != 0);
		m_ButtonNext.gameObject.SetActive (m_PageIndex != (m_PageNum - 1));

		updatePage();
	}

	public void SetToTarget () {
		if (m_SpringPanel==null) {
			m_SpringPanel=m_UIScrollView.GetComponent<SpringPanel>();
		}
		if (m_SpringPanel==null) {
			m_SpringPanel=m_UIScrollView.gameObject.AddComponent<SpringPanel>();
		}
		if (m_SpringPanel!=null) {
			m_SpringPanel.straightTarget = new Vector3(-m_PageWidth*m_PageIndex,0,0);
			m_SpringPanel.enabled = true;
			m_SpringPanel.SetToTarget ();
		}
	}

	private void updatePage () {
		if (m_SpringPanel==null) {
			m_SpringPanel=m_UIScrollView.GetComponent<SpringPanel>();
		}
		if (m_SpringPanel==null) {
			m_SpringPanel=m_UIScrollView.gameObject.AddComponent<SpringPanel>();
		}
		if (m_SpringPanel!=null) {
			m_SpringPanel.target = new Vector3(-m_PageWidth*m_PageIndex,0,0);
			m_SpringPanel.enabled = true;
		}
	}
}
