/*
 * Records per-frame ReplayInformation in a list capped at 900 entries and plays it back by moving
 * a cursor, clamped to the recorded range. StartReplay puts the cursor on the newest frame, and
 * PreviousFrame and NextFrame step it. EndReplay trims every frame after the cursor, so recording
 * continues from there. SpeedUp, which shares this file, scrolls a texture on a renderer's second
 * material while it is visible.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 回放模块
/// </summary>
public class Replay
{

    /// <summary>
    /// 回放用到的帧数信息（从后往前播放）
    /// </summary>
    private int currentFrameIndex;

    /// <summary>
    /// 每一帧的数据数据
    /// </summary>
    private ArrayList m_replayData = new ArrayList();

    /// <summary>
    /// 最大帧数
    /// </summary>
    private int m_maxIndex = 900;

    /// <summary>
    /// 构造函数
    /// </summary>
    public Replay()
    {
    }
    /// <summary>
    /// 开始回放
    /// </summary>
    public void StartReplay()
    {
        currentFrameIndex = CurrentTotalFrame() - 1;
    }

    /// <summary>
    /// 结束回放
    /// </summary>
    public void EndReplay()
    {
        Delete(currentFrameIndex);
    }

    /// <summary>
    /// 添加回放信息
    /// </summary>
    public void AddReplayInformation(ReplayInformation info)
    {
        if (info == null)
        {
            return;
        }
        // When the list is full, the oldest frame is dropped first, so it holds at most the 900
        // most recent frames.
        if (m_replayData.Count >= m_maxIndex)
        {
            m_replayData.RemoveAt(0);
        }
        m_replayData.Add(info);
    }

    /// <summary>
    /// 得到制定帧的回放数据
    /// </summary>
    public ReplayInformation GetReplayInformation(int index)
    {
        if (m_replayData.Count < 1)
        {
            return null;
        }
        // Out-of-range indexes are clamped to the first or last frame; only an empty list returns
        // null.
        if (index < 0)
        {
            index = 0;
        }
        if (index >= m_replayData.Count)
        {
            index = m_replayData.Count - 1;
        }

        return (ReplayInformation)m_replayData[index];
    }

    /// <summary>
    /// 得到最后一帧信息
    /// </summary>
    /// <returns></returns>
    public ReplayInformation GetTheLastFrameInformation()
    {
        if (m_replayData.Count < 1)
        {
            return null;
        }
        return (ReplayInformation)m_replayData[m_replayData.Count - 1];
    }

    /// <summary>
    /// 获得总帧数
    /// </summary>
    public int CurrentTotalFrame() { return m_replayData.Count; }

    /// <summary>
    /// 删除当前帧之后的数据
    /// </summary>
    public void Delete(int index)
    {
        // Removes at index+1 until index is the last entry. Example: with 5 frames and index 2,
        // two frames are removed, leaving 0 to 2. A negative index empties the list.
        while (index < (m_replayData.Count - 1))
        {
            m_replayData.RemoveAt(index + 1);
        }
    }

    /// <summary>
    /// 回放用的帧分配
    /// </summary>
    public ReplayInformation PreviousFrame()
    {
        // Stepping below 0 stays at 0. On an empty list the result is null.
        currentFrameIndex--;
        if (currentFrameIndex < 0)
        {
            currentFrameIndex = 0;
        }
        return GetReplayInformation(currentFrameIndex);
    }

    /// <summary>
    /// 回放用的下一帧数据获得
    /// </summary>
    public ReplayInformation NextFrame()
    {
        currentFrameIndex++;
        if (currentFrameIndex > (m_replayData.Count - 1))
        {
            currentFrameIndex = m_replayData.Count - 1;
        }
        return GetReplayInformation(currentFrameIndex);
    }

    /// <summary>
    /// 清除
    /// </summary>
    public void Clear()
    {
        m_replayData.Clear();
    }


}




/// <summary>
/// 发光材质的流动效果脚本
/// </summary>
public class SpeedUp : MonoBehaviour
{
    /// <summary>
    /// 需要修改纹理偏移量的材质
    /// </summary>
    private Material mat;

    /// <summary>
    /// 纹理偏移量
    /// </summary>
    private float offset;

    private void Start()
    {
        MeshRenderer mr = gameObject.GetComponent<MeshRenderer>();
        // materials gives this renderer its own copies, so the scroll affects only this object.
        // The renderer needs at least two materials.
        mat = mr.materials[1];
        Debug.Log(mat.name);
    }
    private void OnBecameVisible()
    {
        // Because of these two handlers, Update runs only while some camera can see the renderer.
        this.enabled = true;
    }

    private void OnBecameInvisible()
    {
        this.enabled = false;
    }

    private void Update()
    {
        // The offset grows by 2 per second and resets to 0 once past 1, so one cycle takes about
        // half a second. It is negated to scroll along -y.
        offset += Time.deltaTime * 2;
        if (offset > 1)
        {
            offset = 0;
        }
        mat.SetTextureOffset("_MainTex", new Vector2(0, -offset));
    }
}
