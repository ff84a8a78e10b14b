/*
 * Holds the advertisement settings currently in use and decides whether an ad may be shown,
 * combining them with counters and timestamps kept in PlayerPrefs. The settings object is assigned
 * from outside through NowAdvertisementData, while the counters, first-login time and last-show
 * time persist across sessions under fixed keys. IsFs, IsInLoginNumber and IsInTodayShowCount read
 * the settings without a null test, so IsHaveData must be true first; the time checks catch parse
 * or null errors and fall back to a fixed answer.
 */
using UnityEngine;
using System;

public class AdvertisementDataModule : DataModule
{    
    /// <summary>
    /// Null until assigned through NowAdvertisementData; IsHaveData treats null as no
    /// advertisement.
    /// </summary>
    AdvertisementData m_advertisementData;

    /// <summary>
    /// 当前使用的广告数据
    /// </summary>
    public AdvertisementData NowAdvertisementData
    {
        get { return m_advertisementData; }
        set { m_advertisementData = value; }
    }    

    public string GetName()
    {
        return DataNames.ADVERTISEMENT;
    }

    public void SubscribeEvents(EventSystem eventSystem)
    {
        
    }

    public void HandleEvent(EventObject eventObject)
    {
        
    }
    

    /// <summary>
    /// 今日赠送广告次数
    /// </summary>
    public int TodayShowCount
    {
        get
        {
            // Reads 0 when the key has never been written; this module reads and writes it but
            // never resets it.
            return  PlayerPrefs.GetInt("TodayShowCount", 0);
        }
        set 
        {
            PlayerPrefs.SetInt("TodayShowCount", value);
        }
    }


    /// <summary>
    /// 今天登陆次数
    /// </summary>
    public int TodayLoginNumber
    {
        get {
            return PlayerPrefs.GetInt("TodayLoginNumber",0);
        }
        set {
            PlayerPrefs.SetInt("TodayLoginNumber",value);
        }
    }

    /// <summary>
    /// 获取今日第一次登陆时间
    /// </summary>
    /// <returns></returns>
    public DateTime GetTodayLoginTime()
    {
        // The first call stores the current time, so it becomes the recorded first login; reading
        // back afterwards makes both paths parse the same stored string.
        string time = PlayerPrefs.GetString("GetTodayLoginTime");
        if (time == string.Empty)
        {
            PlayerPrefs.SetString("GetTodayLoginTime", DateTimeTool.DateTimeToString(DateTimeTool.NowTime));
        }
        time = PlayerPrefs.GetString("GetTodayLoginTime");
        return DateTimeTool.StringToDateTime(time);
    }

    /// <summary>
    /// 刷新今日第一次登陆时间
    /// </summary>
    public void RefreshTodayLoginTime()
    {
        PlayerPrefs.SetString("GetTodayLoginTime", DateTimeTool.DateTimeToString(DateTimeTool.NowTime));
    }

    /// <summary>
    /// 是否在同一天登陆
    /// </summary>
    /// <returns></returns>
    public bool IsLoginSameDay()
    {
        // On the very first call GetTodayLoginTime stores now, so this returns true.
        return IsSameDay(GetTodayLoginTime(), DateTimeTool.NowTime);
    }

    /// <summary>
    /// 是否第一次使用广告功能（用于玩家点击胜利面板的试玩按钮后，不会马上出现弹窗别，直接用本次进入level掉用的时间代替
    /// </summary>
    public bool FirstAdvertisementLogin
    {
        get {
            // Stored inverted: true is written as 0 and false as 1, so a missing key, which reads
            // as 0, means true.
            int isFirst = PlayerPrefs.GetInt("FirstAdvertisementLogin",0);
                return isFirst==0;

        }
        set {
            PlayerPrefs.SetInt("FirstAdvertisementLogin", value?0:1);
        }
    }

    /// <summary>
    /// 今日上次展示广告时间（上次展示广告的时间）
    /// </summary>
    public DateTime TodayLastShowTime()
    {
        // Uses the key that RefreshTodayLastShowTime writes; a missing value yields
        // DateTime.MinValue as the never-shown marker.
        string time = PlayerPrefs.GetString("TodayFirstStarupTime");
        if (time == string.Empty)
        {
            return DateTime.MinValue;
        }
        return DateTimeTool.StringToDateTime(time);
    }

    /// <summary>
    /// 是否有今日第一次启动时间
    /// </summary>
    /// <returns></returns>
    public bool IsHaveTodayLastShowTime()
    {
        if (TodayLastShowTime() == DateTime.MinValue)
        {
            return false;
        }
        return true;
    }
    
    /// <summary>
    /// 刷新今日第一次启动时间
    /// </summary>
    public void RefreshTodayLastShowTime()
    {
        PlayerPrefs.SetString("TodayFirstStarupTime", DateTimeTool.DateTimeToString(DateTimeTool.NowTime));
    }

    /// <summary>
    /// 计算是否在同一天内
    /// </summary>
    /// <param name="start"></param>
    /// <param name="end"></param>
    /// <returns></returns>
    public bool IsSameDay(DateTime start, DateTime end)
    {
        // ToOADate returns days as a double, and the int cast keeps the whole day number. The
        // result is true when start's day is equal to or later than end's: days 100 and 100 give
        // true, 100 and 101 give false.
        int startTime = (int)start.ToOADate();
        int endTime = (int)end.ToOADate();

        if (startTime >= endTime)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 距离上次展示时间内时间到现在是不是是同一天
    /// </summary>
    /// <returns></returns>
    public bool IsShowSameDay()
    {
        // With no recorded show the start is MinValue, whose OA day is 0, so this returns false.
        return IsSameDay(TodayLastShowTime(), DateTimeTool.NowTime);
    }

    /// <summary>
    /// 是否在广告的展示间隔时间内
    /// </summary>
    /// <returns></returns>
    public bool IsInIntervalTime()
    {
        // Compares hours since the last show with m_ih parsed as whole hours: with m_ih "3", 2.5
        // hours gives true and 4 hours gives false. With no recorded show, the span from MinValue
        // is huge, so the result is false.
        TimeSpan time = DateTimeTool.NowTime- TodayLastShowTime();
        int hour = 0;
        bool isIn = false;
        try
        {
            // Missing settings or a non-integer m_ih throws here; the catch leaves the result
            // false.
            hour = int.Parse(m_advertisementData.m_ih);
            if (time.TotalHours < hour)
            {
                isIn= true;
            }
        }
        catch (Exception)
        {
            
        }
        return isIn;
    }

    /// <summary>
    /// 是否有广告数据 如果没有广告数据  （vip或者 广告暂停）
    /// </summary>
    /// <returns></returns>
    public bool IsHaveData()
    {
        if (m_advertisementData == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 广告开关
    /// </summary>
    /// <returns></returns>
    public bool IsFs()
    {
        // Any nonzero m_fs counts as on.
        return m_advertisementData.m_fs==0?false:true;
    }

    /// <summary>
    /// 是否在展示次数内
    /// </summary>
    /// <returns></returns>
    public bool IsInLoginNumber()
    {
        // True once today's login count reaches m_num: with m_num 3, counts of 3 or more give
        // true.
        if (TodayLoginNumber >= m_advertisementData.m_num)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 是否在展示时间内
    /// </summary>
    /// <returns></returns>
    public bool IsInTime()
    {
        // Starts as true and the catch also returns true, so unparsable dates or missing settings
        // never block the ad.
        bool isIn = true;
        try
        {
            DateTime startTime = DateTime.Parse(m_advertisementData.m_startTime);
            DateTime endTime = DateTime.Parse(m_advertisementData.m_endTime);
            isIn = IsInTimeInterval(DateTimeTool.NowTime, startTime, endTime);
        }
        catch (Exception)
        {
            isIn = true;
        }
        return isIn;
    }
    /// <summary>
    /// 是否在预告时间到展示时间的时间段
    /// </summary>
    /// <returns></returns>
    public bool IsInPreReleaseTime()
    {

        bool isIn = false;
        try
        {
            DateTime startTime = DateTime.Parse(m_advertisementData.m_startTime);
            // The pre-release window ends at m_time rather than m_endTime; a failure gives false.
            DateTime endTime = DateTime.Parse(m_advertisementData.m_time);
            isIn = IsInTimeInterval(DateTimeTool.NowTime, startTime, endTime);
        }
        catch (Exception)
        {
            isIn = false;
        }
        return isIn;

    }

    /// <summary>
    /// 计算时间是否在两个时间之间
    /// </summary>
    /// <param name="time"></param>
    /// <param name="startTime"></param>
    /// <param name="endTime"></param>
    /// <returns></returns>
    bool IsInTimeInterval(DateTime time, DateTime startTime, DateTime endTime)
    {
        // Inclusive at both ends: true when start <= now <= end, with now read from
        // DateTimeTool.NowTime. An end before the start leaves the window empty.
        DateTime start = startTime;
        DateTime end = endTime;
        DateTime now = DateTimeTool.NowTime;
        bool isIn = false;

        TimeSpan startTimeSpan = now - start;
        TimeSpan endTimeSpan = end - now;

        if (startTimeSpan.TotalMilliseconds >= 0 && endTimeSpan.TotalMilliseconds >= 0)
        {
            isIn = true;
        }
        return isIn;
    }
    /// <summary>
    /// 是否在当天登陆多少次时间内
    /// </summary>
    /// <returns></returns>
    public bool IsInTodayShowCount()
    {
        bool isIn = false;
        // Strictly below m_no: with m_no 2, counts 0 and 1 pass and 2 does not.
        if (TodayShowCount < m_advertisementData.m_no)
        {
            isIn = true;
        }
        return isIn;
    }
}
