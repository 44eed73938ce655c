using UnityEngine;

/// <summary>
/// Lays out btns in a 2 by 2 grid centred on the origin. Each cell is a quarter of the shop page,
/// minus 250 px of width.
/// </summary>
public class GameShopAdjustLocation : MonoBehaviour
{
    public GameObject[] btns;

    float row = 2;//行数
    float column = 2;//列数
    public float pageWidth = 1000;//页面宽度
    public float pageHeight = 400;//页面高度
    void Start ()
    {
        int count = btns.Length;
        pageWidth = GameUIManager.instance.m_GameShopLayer.pageWidth - 250f;
        pageHeight = GameUIManager.instance.m_GameShopLayer.pageHeight;
        Debug.Log("pageHeight " + pageHeight);
        float cellWidth = pageWidth / column;
        float cellHeight = pageHeight / row;
        float px = 0, py = 0;//用于保存item的坐标
        float mpx = 0, mpy = 0;
        for (int i = 0; i<count; i++)
        {
            int index = i % count;
            // The column is i modulo count/2 and the row is i divided by count/2. The layout therefore
            // assumes count is 4 or at least even, since count/2 is integer division.
            int xx = index % (count / (int)column);//mod 全部数目/列数	从0开始

            int yy = index / (count / (int)row);// 除以行数	

            // This centres the grid. For 2 columns the offsets are -0.5 and +0.5 cells. For
            // example, a width of 750 gives cells of 375, so x is -187.5 or 187.5.
            mpx = xx - (column - 1) / 2;//用于计算当前按钮在x轴上的坐标
            px = (mpx) * cellWidth;//计算实际X轴的坐标

            mpy = yy - (row - 1) / 2;//用于计算当前按钮在y轴上的坐标                                   
            // Y is negated so row 0 sits above row 1.
            py = -(mpy) * cellHeight;//计算实际Y轴的坐标

            btns[i].transform.localPosition = new Vector3(px, py, 0);
        }
	}
}
