/*
 * Builds a paged level-select screen. Start creates one child page per group of levels and fills
 * each page with level buttons made from a prefab. It then adds a grid that lays the pages side by
 * side, one page width apart. The previous and next buttons move a page index and aim the scroll
 * view's spring at that page. Update reads the index back from the spring's target, so the buttons
 * stay right after a drag. Closing reopens whichever layer comeFrom names, so callers set comeFrom
 * before calling showLayer.
 */
using UnityEngine;
using System.Collections;

public class GameLevelLayer : MonoBehaviour {

	public UIButton m_ButtonPre;
	public UIButton m_ButtonNext;
	public UIButton m_ButtonClose;
	public GameObject mask;

	public enum EComeFrom {
		Pause,
		Fail,
		Pass
	}
	/// <summary>
	/// Chooses the layer OnClose reopens; GamePassLayer and GamePauseLayer set it just before
	/// calling showLayer.
	/// </summary>
	public EComeFrom comeFrom = EComeFrom.Pass;

	private int m_PageNum;
	private int lastPageNum;
	private int m_PageIndex;
	/// <summary>
	/// One ArrayList per page, each holding that page's GameLevelButton components in level order.
	/// </summary>
	private ArrayList m_PageArray = new ArrayList();
	/// <summary>
	/// Width of the panel's clip region, used both as the grid cell width and as the scroll step
	/// per page, so a spring target divides evenly into a page index.
	/// </summary>
	private int m_PageWidth;

	public UIScrollView m_UIScrollView;
	public GameObject m_GridObj;
	public GameObject m_PrefabOfLevel;

	private SpringPanel m_SpringPanel;
	
	private void Awake() {
		m_PageWidth = (int)m_UIScrollView.GetComponent<UIPanel>().finalClipRegion.z;
	}

	// Use this for initialization
	void Start () {
		UIEventListener.Get( m_ButtonPre.gameObject ).onClick = OnPrePage;
		UIEventListener.Get( m_ButtonNext.gameObject ).onClick = OnNextPage;
		UIEventListener.Get( m_ButtonClose.gameObject ).onClick = OnClose;
		UIEventListener.Get( mask ).onClick = OnMask;
		
		m_PageWidth = (int)m_UIScrollView.GetComponent<UIPanel>().finalClipRegion.z;
		Debug.Log( "m_PageWidth = " + m_PageWidth );

		UIGrid grid = m_GridObj.gameObject.GetComponent<UIGrid>();
		// The grid is removed here and a new one is added only after every page exists, with
		// cellWidth equal to the page width, so page k sits k widths along, which is where
		// updatePage aims the spring.
		if (grid) DestroyObject(grid);

		m_PageIndex = 0;
		// Example: 20 levels at 10 per page gives 2 pages.
		m_PageNum = Mathf.CeilToInt( GameConfig.levelMAX/GameConfig.onePageLevels);
		// A remainder of 0 means the last page is full, so it is set to onePageLevels rather than
		// left at 0; with 20 and 10 the last page gets 10 buttons.
		lastPageNum = GameConfig.levelMAX % GameConfig.onePageLevels;
		if(lastPageNum == 0)
		{
			lastPageNum = GameConfig.onePageLevels;
		}

		for( int index = 0; index < m_PageNum; ++index) {
			GameObject objPage = new GameObject();
			objPage.transform.parent = m_GridObj.transform;
			objPage.name = index + "-page";
			ArrayList arr = new ArrayList();
			objPage.transform.localScale = Vector3.one;
			objPage.transform.localPosition = Vector3.zero;
			
			// Every page but the last gets onePageLevels buttons; the last gets lastPageNum.
			if( index < m_PageNum - 1) {
				for( int i = 0; i < GameConfig.onePageLevels; ++i) {
					int level = index * GameConfig.onePageLevels + i;
					GameObject objButton = Instantiate (m_PrefabOfLevel) as GameObject;
					objButton.SetActive( true);
					objButton.name = level.ToString("d2")+ "-AButton";
					objButton.transform.parent = objPage.transform;
					objButton.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
					// Buttons fill rows of five: x runs 0 to 4, giving an offset of -2 to +2
					// fifths of the page width, and row 1 sits at y -200 while row 0 sits at 200.
					// For i = 7, x = 2 and y = 1, giving (0, -200).
					int x = i % 5;
					int y = i / 5;
					objButton.transform.localPosition = new Vector3( (x - 2) * (m_PageWidth / 5.0f), y == 1 ? -200 : 200, 0);

					GameLevelButton lvbtn = objButton.GetComponent<GameLevelButton>();
					lvbtn.init(level);
					
					arr.Add( lvbtn);
				}
			} else {
				for( int i = 0; i < lastPageNum; ++i) {
					int level = index * GameConfig.onePageLevels + i;
					GameObject objButton = Instantiate (m_PrefabOfLevel) as GameObject;
					objButton.SetActive( true);
					objButton.name = level.ToString("d2")+ "-AButton";
					objButton.transform.parent = objPage.transform;
					objButton.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
					int x = i % 5;
					int y = i / 5;
					objButton.transform.localPosition = new Vector3( (x - 2) * (m_PageWidth / 5.0f), y == 1 ? -200 : 200, 0);

					GameLevelButton lvbtn = objButton.GetComponent<GameLevelButton>();
					lvbtn.init(level);
					
					arr.Add( lvbtn);
				}
				
			}
			m_PageArray.Add( arr);
		}

		grid = m_GridObj.gameObject.AddComponent<UIGrid>();
		grid.cellWidth = m_PageWidth;
		grid.cellHeight = 600;
	}

	public void showLayer()
	{
		// Update does nothing unless this state is set, so button syncing only runs after this
		// call.
		Singleton<GameStateManager>.instance.gameState = GameStateManager.GameState.GameLevels;
		this.gameObject.SetActive( true);
	}
	
	public void hideLayer()
	{
		this.gameObject.SetActive( false);
	}

	// Update is called once per frame
	void Update () {
		if( GameStateManager.GameState.GameLevels != Singleton<GameStateManager>.instance.gameState) return;

		// The spring may not exist until updatePage adds it, so the lookup repeats each frame
		// until one is found, then stays cached.
		if( null == m_SpringPanel) {
			m_SpringPanel = m_UIScrollView.GetComponent<SpringPanel>();
		}
		if(m_SpringPanel != null && m_SpringPanel.enabled)
		{
			// The index comes from the spring's target rather than the panel's current position,
			// so the buttons switch as soon as a move starts. With a page width of 1024, a target
			// x of -2048 gives index 2.
			m_PageIndex = - (int)m_SpringPanel.target.x / m_PageWidth;
			Debug.Log(m_PageIndex);
			// Previous is hidden on the first page and next on the last; the activeSelf checks
			// skip SetActive when the state already matches.
			if(m_PageIndex == 0)
			{
				if(m_ButtonPre.gameObject.activeSelf)
				{
					m_ButtonPre.gameObject.SetActive(false);
				}
			}
			else
			{
				if(!m_ButtonPre.gameObject.activeSelf)
				{
					m_ButtonPre.gameObject.SetActive(false);
					m_ButtonPre.gameObject.SetActive(true);
				}

			}
			if(m_PageIndex == m_PageNum - 1)
			{
				if(m_ButtonNext.gameObject.activeSelf)
				{
					m_ButtonNext.gameObject.SetActive(false);
				}
			}
			else
			{
				if(!m_ButtonNext.gameObject.activeSelf)
				{
					m_ButtonNext.gameObject.SetActive(false);
					m_ButtonNext.gameObject.SetActive(true);
				}
		
			}
		}
	}
	public void OnMask(GameObject obj) {
		OnClose(obj);
	}
	private void OnClose(GameObject obj) {
		this.hideLayer();
		if( comeFrom == EComeFrom.Pause) {
			GameUIManager.instance.m_GamePauseLayer.showLayer();
		} else if( comeFrom == EComeFrom.Pass) {
			GameUIManager.instance.m_GamePassLayer.showLayer();
		} else if( comeFrom == EComeFrom.Fail) {
			GameUIManager.instance.m_GameFailLayer.showLayer();
		}
	}
	
	private void OnPrePage(GameObject obj) {
		// The index is clamped to the first page, and the buttons are set at once rather than
		// waiting for Update.
		if(m_PageIndex == 0)
		{
			return;
		}
		m_PageIndex --;
		m_ButtonPre.gameObject.SetActive( !(0 == m_PageIndex));
		m_ButtonNext.gameObject.SetActive( !(m_PageNum - 1 == m_PageIndex));
		updatePage();
	}
	private void OnNextPage(GameObject obj) {
		if(m_PageIndex == m_PageNum - 1)
		{
			return;
		}
		m_PageIndex ++;
		m_ButtonPre.gameObject.SetActive( !(0 == m_PageIndex));
		m_ButtonNext.gameObject.SetActive( !(m_PageNum - 1 == m_PageIndex));
		updatePage();
	}
	
	private void updatePage() {
		// Gets the scroll view's spring, adding one if none exists, and aims it at minus page
		// width times index; the spring animates the panel there.
		if( null == m_SpringPanel) {
			m_SpringPanel = m_UIScrollView.GetComponent<SpringPanel>();
		}
		if( null == m_SpringPanel) {
			m_SpringPanel = m_UIScrollView.gameObject.AddComponent<SpringPanel>();
		}
		if( null != m_SpringPanel) {
			m_SpringPanel.target = new Vector3( - m_PageWidth * m_PageIndex, 0, 0);
			m_SpringPanel.enabled = true;
		}
	}

	public void updateAllLevels()
	{
		// The cast relies on Start having stored only GameLevelButton items in each page list.
		for (int i = 0; i < m_PageArray.Count; i ++) {
			ArrayList arr = (ArrayList)m_PageArray[i];
			for(int j = 0; j < arr.Count; j ++) {
				((GameLevelButton)arr[j]).updateLevelButton();
			}
		}
	}
	
}
