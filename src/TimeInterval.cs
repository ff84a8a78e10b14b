/*
 * Counts cannon shots and times presses. CannonCount starts at 1, each SendTimeInterval adds one,
 * IsSend turns false once the count reaches 200, and Refresh sets it back to 1. SetStartTime and
 * SetEndTime record local clock times. GetTime returns only the milliseconds component of their
 * difference, so 1.25 s gives 250, and it returns 0 when the end is before the start.
 */
using UnityEngine;
using System;

//发射时间间隔管理
public class TimeInterval
{
    private bool m_isHaveStartTime = false;//手指开始触摸屏幕时间
    private int m_cannonCount = 1;//发射炮弹数量
    DateTime m_startTime = DateTime.MinValue;//开始时间
    DateTime m_endTime = DateTime.MinValue;//结束时间
    
    public int CannonCount
    {
        get { return m_cannonCount; }
        set { m_cannonCount = value; }
    }

    /// <summary>
    /// 是否已经开始一次发射
    /// </summary>
    public bool IsHaveStartTime
    {
        get { return m_isHaveStartTime; }
        set { m_isHaveStartTime = value; }
    }

    public bool IsSend
    {
        get
        {
            // Because the count starts at 1, 199 sends pass this check before it turns false.
            if (CannonCount >= 200)
            {
                return false;
            }
            return true;
        }
    }
    
    /// <summary>
    /// 发送发射时间间隔
    /// </summary>
    public void SendTimeInterval()
    {
        GetTime();
        //发射次数加1
        CannonCount += 1;
    }

    public void SetStartTime()
    {
         m_startTime = DateTime.Now;
    }

    public void SetEndTime()
    {
        m_endTime = DateTime.Now;
    }

    private int GetTime()
    {
        TimeSpan timeSpan = m_endTime - m_startTime;
        if (m_endTime < m_startTime)
        {
            timeSpan = TimeSpan.Zero;
        }
        return timeSpan.Milliseconds;
    }

    public void Refresh()
    {
        m_cannonCount = 1;
    }
}
