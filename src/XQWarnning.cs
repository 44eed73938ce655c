/*
 * Shows stacked warning lines at the top of the screen: Warn appends a line and rebuilds the text,
 * OnGUI draws it, and a repeating timer removes the oldest line every two seconds.
 */
using UnityEngine;
using System.Collections;

public class XQWarnning : MonoBehaviour {
	
	private ArrayList m_ArrayList;

	private string m_ShowText;

    private GUIStyle       m_LabelStyle;

    private int m_Index;

    static XQWarnning _instance;
    public static XQWarnning instance
    {
        get
        {
            // 如果还没创建示例对象，则新建
            if (_instance == null)
            {
                GameObject obj = new GameObject("XQWarnning");
                _instance = obj.AddComponent<XQWarnning>();
            }

            return _instance;
        }
    }


    void Awake()
    {
        m_ArrayList = new ArrayList();

        m_LabelStyle = new GUIStyle();
        m_LabelStyle.normal.background = null;
        m_LabelStyle.normal.textColor = new Color(1, 0, 0);    //设置字体颜色
        m_LabelStyle.fontSize = 30;
        // Red 30-pixel text anchored to the bottom of the top third, so new lines push older ones
        // upward.
        m_LabelStyle.alignment = TextAnchor.LowerCenter;
    }

    public void Warn(string warnStr)
    {
        m_ArrayList.Add(warnStr + "\n");


        m_ShowText = "";

        for (int i = 0; i < m_ArrayList.Count; i++ )
        {
            m_ShowText += (string)m_ArrayList[i];
        }

       
        // Checking IsInvoking keeps one repeating timer; another InvokeRepeating would stack and
        // remove lines faster. Three warnings at once fade after 2, 4 and 6 seconds.
        if (!IsInvoking("TimeToClean"))
        {
            InvokeRepeating("TimeToClean", 2, 2);
        }

        
    }

    void OnGUI()
    {
        GUI.Label(new Rect(0, 0, Screen.width, Screen.height / 3), m_ShowText, m_LabelStyle);
    }

    /// <summary>
    /// Removes one message every two seconds even when several came in at once; the repeating call
    /// stops once the list is empty, so the next warning starts it again.
    /// </summary>
    void TimeToClean()
    {
        if (m_ArrayList.Count > 0)
        {
            m_ArrayList.RemoveAt(0);
        }
        if (m_ArrayList.Count == 0)
        {
            CancelInvoke("TimeToClean");
        }

        m_ShowText = "";
        for (int i = 0; i < m_ArrayList.Count; i++)
        {
            m_ShowText += (string)m_ArrayList[i];
        }
    }
}
