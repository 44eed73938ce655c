/*
 * Builds and pages the level-select screen. Start measures the page width from the scroll view's
 * clip region, creates one child object per page filled with level buttons laid out in five
 * columns, stores each page's buttons and then adds a UIGrid with one page per cell. The arrow
 * buttons move a page index that a SpringPanel scrolls to, and Update reads the index back from
 * the spring's target so the arrows match drags too. The main menu's mission button shows this
 * layer, and OnReturn hides it and restores the main menu's input.
 */
using UnityEngine;
using System.Collections;

public class LevelLayer : Singleton<LevelLayer>
{
    public UIButton m_ButtonPre;
    public UIButton m_ButtonNext;
    public UIButton btnReturn;

    /// <summary>
    /// Page count and the number of buttons on the final page.
    /// </summary>
    private int m_PageNum; // Page Number
    private int lastPageNum;

    private int m_PageIndex = 0; // Current Page Index 
    private int m_PageWidth; // Page Width
    public UIScrollView m_UIScrollView; // scrollview obj
    public GameObject m_GridObj;
    public GameObject m_PrefabOfLevel;

    private SpringPanel m_SpringPanel;


    /// <summary>
    /// One ArrayList of LevelButton per page, read by updateAllLevels.
    /// </summary>
    private ArrayList m_PageArray = new ArrayList();

    public UILabel m_tips;

    void Awake()
    {
        InitInstance();
    }

	// Use this for initialization
	void Start () {

        if (GameConfig.m_language == GameLanguage.CHINESE)
        {
            m_tips.text = "请选择一个关卡开始你的挑战！";
        }

        UIEventListener.Get(m_ButtonPre.gameObject).onClick = OnPrePage;
        UIEventListener.Get(m_ButtonNext.gameObject).onClick = OnNextPage;
        UIEventListener.Get(btnReturn.gameObject).onClick = OnReturn;
        // One page is as wide as the panel's clip region. Both button spacing and paging offsets
        // are based on this width.
        m_PageWidth = (int)m_UIScrollView.GetComponent<UIPanel>().finalClipRegion.z;
        Debug.Log("m_PageWidth = " +m_PageWidth);

        // Any existing UIGrid is removed before pages are added, and a new one is added after they
        // are built.
        UIGrid grid = m_GridObj.gameObject.GetComponent<UIGrid>();
        if (grid)
        {
            DestroyObject(grid);
        }

        m_PageIndex = 0;
        m_PageNum = Mathf.CeilToInt(GameConfig.levelMAX / GameConfig.onePageLevels);
        // The final page holds the remainder, or a full page when levels divide evenly: 23 levels
        // at 10 per page leave 3 buttons on the last page.
        lastPageNum = GameConfig.levelMAX % GameConfig.onePageLevels;
        if (lastPageNum == 0)
        {
            lastPageNum = GameConfig.onePageLevels;
        }

        for (int i = 0; i < m_PageNum; i++)
        {
            GameObject pageGO = new GameObject();
            pageGO.transform.parent = m_GridObj.transform;
            pageGO.name = i + "-page";
            ArrayList pageButtons = new ArrayList();
            pageGO.transform.localScale = Vector3.one;
            pageGO.transform.localPosition = Vector3.zero;
            if (i < m_PageNum - 1)
            {
                for (int j = 0; j < GameConfig.onePageLevels; j++)
                {
                    // Level numbers are zero-based and run across pages: button j on page i is
                    // level onePageLevels*i + j, and level 7 is named "07-AButton".
                    int level = GameConfig.onePageLevels * i + j;
                    GameObject go = (GameObject)Instantiate(m_PrefabOfLevel);
                    go.SetActive(true);
                    go.name = level.ToString("d2") + "-AButton";
                    go.transform.parent = pageGO.transform;
                    go.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

                    // Five buttons per row. Column 0 sits at -2/5 of the page width and column 4
                    // at +2/5, which centres the row.
                    int column = j % 5;
                    int row = j / 5;

                    // Row 1 is placed at y = -200 and every other row at y = 200.
                    go.transform.localPosition = new Vector3((column - 2) * (m_PageWidth / 5f), row == 1 ? -200 : 200, 0);
                    LevelButton levelButton = go.GetComponent<LevelButton>();
                    levelButton.init(level);
                    pageButtons.Add(levelButton);
                }
            }
            else
            {
                // Same layout as above, but only lastPageNum buttons are created.
                for (int j = 0; j < lastPageNum; j++)
                {
                    int level = GameConfig.onePageLevels * i + j;
                    GameObject go = (GameObject)Instantiate(m_PrefabOfLevel);
                    go.SetActive(true);
                    go.name = level.ToString("d2") + "-AButton";
                    go.transform.parent = pageGO.transform;
                    go.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

                    int column = j % 5;
                    int row = j / 5;

                    go.transform.localPosition = new Vector3((column - 2) * (m_PageWidth / 5f), row == 1 ? -200 : 200, 0);
                    LevelButton levelButton = go.GetComponent<LevelButton>();
                    levelButton.init(level);
                    pageButtons.Add(levelButton);
                }
            }

            m_PageArray.Add(pageButtons);
        }

        grid = m_GridObj.gameObject.AddComponent<UIGrid>();
        grid.cellWidth = m_PageWidth;
        grid.cellHeight = 600;

        // The layer starts hidden and waits for the main menu's Show call.
        Hide();
	}

    /// <summary>
    /// Both overloads hide the layer and re-enable the main menu's buttons and touch input that
    /// MissionClick turned off.
    /// </summary>
    public void OnReturn(GameObject obj)
    {
        Hide();
        GameTools.setButtonsEnable(Singleton<MainLayer>.instance.gameObject, true);
        Singleton<MainLayer>.instance.ControlEasyTouch(true);
        
    }
    public void OnReturn()
    {
        Hide();
        GameTools.setButtonsEnable(Singleton<MainLayer>.instance.gameObject, true);
        Singleton<MainLayer>.instance.ControlEasyTouch(true);

    }

	// Update is called once per frame
	void Update () {
        // Skips page tracking while the layer's local x is above 500.
        if (transform.localPosition.x > 500)
        {
            return;
        }
        if (m_SpringPanel == null)
        {
            m_SpringPanel = m_UIScrollView.GetComponent<SpringPanel>();
        }
        if (m_SpringPanel != null && m_SpringPanel.enabled)
        {
            // Reads the page from the spring's target: a target x of -2*width gives page 2.
            m_PageIndex = -(int)m_SpringPanel.target.x / m_PageWidth;

            // update pre button
            if (m_PageIndex == 0) // first page
            {
                if (m_ButtonPre.gameObject.activeSelf)
                {
                    m_ButtonPre.gameObject.SetActive(false);
                }
            }
            else
            {
                if (!m_ButtonPre.gameObject.activeSelf)
                {
                    m_ButtonPre.gameObject.SetActive(false);
                    m_ButtonPre.gameObject.SetActive(true);
                }
            }

            // update next button
            if (m_PageIndex == m_PageNum - 1) // last page
            {
                if (m_ButtonNext.gameObject.activeSelf)
                {
                    m_ButtonNext.gameObject.SetActive(false);
                }
            }
            else
            {
                if (!m_ButtonNext.gameObject.activeSelf)
                {
                    m_ButtonNext.gameObject.SetActive(false);
                    m_ButtonNext.gameObject.SetActive(true);
                }
            }
        }
	}

    public void updateGameRecommend()
    {

    }


    // 跳转到上一页
    private void OnPrePage(GameObject obj)
    {
        // Both page handlers stop at the ends, then update the arrows before scrolling.
        if (m_PageIndex == 0)
        {
            return;
        }

        m_PageIndex--;
        m_ButtonPre.gameObject.SetActive(m_PageIndex != 0);
        m_ButtonNext.gameObject.SetActive(m_PageIndex != m_PageNum - 1);
        updatePage();
    }

    // 跳转到下一页
    private void OnNextPage(GameObject obj)
    {
        if (m_PageIndex == m_PageNum - 1)
        {
            return;
        }
        m_PageIndex++;
        m_ButtonPre.gameObject.SetActive(m_PageIndex != 0);
        m_ButtonNext.gameObject.SetActive(m_PageIndex != m_PageNum - 1);
        updatePage();
    }

    // 切页的实现
    private void updatePage()
    {
        if (m_SpringPanel == null)
        {
            m_SpringPanel = m_UIScrollView.GetComponent<SpringPanel>();
        }
        if (m_SpringPanel == null)
        {
            m_SpringPanel = m_UIScrollView.gameObject.AddComponent<SpringPanel>();
        }
        if (m_SpringPanel != null)
        {
            m_SpringPanel.target = new Vector3(-m_PageWidth * m_PageIndex, 0,0);
            m_SpringPanel.enabled = true;
        }
    }

    /// <summary>
    /// Refreshes every button on every page from the stored per-page lists.
    /// </summary>
    public void updateAllLevels()
    {
        for (int i = 0; i < m_PageArray.Count; i++)
        {
            ArrayList page = (ArrayList)m_PageArray[i];
            for (int j = 0; j < page.Count; j++)
            {
                LevelButton lb = (LevelButton)page[j];
                lb.updateLevelButton();
            }
        }
    }

    #region Show And Hide
    public void Show()
    {
        // Sets the game state to the level screen before showing the layer.
        Singleton<GameStateManager>.instance.gameState = GameStateManager.GameState.NGUILevel;
        gameObject.SetActive(true);
    }
    public void Hide()
    {       
        // The main-menu state is restored only when the loaded scene's name contains "MainScene".
        if (Application.loadedLevelName.Contains("MainScene")) 
        {
            Singleton<GameStateManager>.instance.gameState = GameStateManager.GameState.NGUIMain;
        }
		gameObject.SetActive(false);
    }
    #endregion
}
