using System;
using System.Collections.Generic;
using LocalModels;
using LocalModels.Bean;
using UnityEngine;

/// <summary>
/// Round values (distance, gold, score) kept in memory and reset on each LOAD, player progress
/// (stars, best score, roles, gift and next-day state) stored in PlayerPrefs, and the table
/// lookups the game reads.
/// </summary>
public class GameDataModule : DataModule
{
    /// <summary>
    /// The first rounds of a new player use the simple waves: rounds that start while fewer than
    /// this many rounds have ended.
    /// </summary>
    private const int SIMPLE_WAVE_ROUNDS = 3;

    private float m_distance;
    private float m_allCount;
    private int m_goldCount;
    private bool m_isSimpleWaveRead;

    public string GetName()
    {
        return DataNames.GAME;
    }

    public void SubscribeEvents(EventSystem eventSystem)
    {
        eventSystem.SubscribeEvent((int)EventTypes.GAME, this);
        eventSystem.SubscribeEvent((int)EventID.ADD_GOLD, this);
        eventSystem.SubscribeEvent((int)EventID.ADD_STAR, this);
    }

    public void HandleEvent(EventObject eventObject)
    {
        switch (eventObject.m_eventId)
        {
            case (int)EventTypes.GAME:
                // Reset without sending the score event, so a new round starts silently at 0.
                if ((GameType)eventObject.m_eventObject == GameType.LOAD)
                {
                    m_distance = 0;
                    m_goldCount = 0;
                    m_allCount = 0;
                    m_isSimpleWaveRead = false;
                }
                break;
            case (int)EventID.ADD_GOLD:
                m_goldCount = (int)eventObject.m_eventObject;
                UpdateAllCount();
                break;
            case (int)EventID.ADD_STAR:
                StarCount = (int)eventObject.m_eventObject;
                break;
        }
    }

    #region 本局数据
    /// <summary>
    /// 本局上升的高度
    /// </summary>
    public float Distance
    {
        get { return m_distance; }
        set
        {
            m_distance = value;
            UpdateAllCount();
        }
    }

    /// <summary>
    /// 本局得分 = 高度 + 金币; sends id 5 when its whole number changes.
    /// </summary>
    public float AllCount
    {
        get { return m_allCount; }
    }

    /// <summary>
    /// 本局金币
    /// </summary>
    public int GoldCount
    {
        get { return m_goldCount; }
    }

    private void UpdateAllCount()
    {
        int oldScore = (int)m_allCount;
        m_allCount = m_distance + m_goldCount;
        if ((int)m_allCount != oldScore)
        {
            Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject((int)EventTypes.SCORE, null));
        }
    }

    /// <summary>
    /// True only on the first call of a round that uses the simple waves; MapController reads it
    /// several times per section, and only its first section starts the simple waves.
    /// </summary>
    public bool isReadSimpleWave()
    {
        if (!m_isSimpleWaveRead && GameOverTimes < SIMPLE_WAVE_ROUNDS)
        {
            m_isSimpleWaveRead = true;
            return true;
        }
        return false;
    }
    #endregion

    #region 配置表
    public Gift_Sheet1 GetGiftDataById(int id)
    {
        return Singleton<LocalModelManager>.GetSingleton().GetGift_Sheet1ModelInstance().GetElementById(id);
    }

    public Cannon_rush GetRushDataById(int id)
    {
        return Singleton<LocalModelManager>.GetSingleton().GetCannon_rushModelInstance().GetElementById(id);
    }

    public Cannon_config getConfigData()
    {
        return Singleton<LocalModelManager>.GetSingleton().GetCannon_configModelInstance().GetElementById(1);
    }

    public Cannon_wave getWaveById(int id)
    {
        return Singleton<LocalModelManager>.GetSingleton().GetCannon_waveModelInstance().GetElementById(id);
    }

    public Cannon_wave2 getWave2ById(int id)
    {
        return Singleton<LocalModelManager>.GetSingleton().GetCannon_wave2ModelInstance().GetElementById(id);
    }

    /// <summary>
    /// The map numbers of a wave, in order.
    /// </summary>
    public List<string> getGroupIdList(Cannon_wave wave)
    {
        return new List<string>(wave.Group.Split(','));
    }

    public List<string> getGroupIdList(Cannon_wave2 wave)
    {
        return new List<string>(wave.Group.Split(','));
    }
    #endregion

    #region 存档数据
    /// <summary>
    /// 星星数量
    /// </summary>
    public int StarCount
    {
        get { return PlayerPrefs.GetInt("StarCount", 0); }
        set { PlayerPrefs.SetInt("StarCount", value); }
    }

    /// <summary>
    /// 上次使用的角色
    /// </summary>
    public int LastPlayRoleId
    {
        get { return PlayerPrefs.GetInt("LastPlayRoleId", 1); }
        set { PlayerPrefs.SetInt("LastPlayRoleId", value); }
    }

    /// <summary>
    /// 已解锁角色, role 1 always included. Stored as "2,5".
    /// </summary>
    public List<int> GetRoleUnlockIdList
    {
        get
        {
            List<int> list = new List<int>() { 1 };
            foreach (string id in PlayerPrefs.GetString("RoleUnlockIdList", "").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                list.Add(int.Parse(id));
            }
            return list;
        }
    }

    /// <summary>
    /// 解锁角色: spends its NeedStar and sends the new star total (id 21).
    /// </summary>
    public void ResolveRole(int id)
    {
        string list = PlayerPrefs.GetString("RoleUnlockIdList", "");
        PlayerPrefs.SetString("RoleUnlockIdList", list == string.Empty ? id.ToString() : list + "," + id);
        StarCount -= GetGiftDataById(id).NeedStar;
        Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject((int)EventID.ADD_STAR, StarCount));
    }

    /// <summary>
    /// 是否有可以解锁的角色 (a locked role the stars pay for)
    /// </summary>
    public bool IsHaveUnlocked()
    {
        List<int> unlocked = GetRoleUnlockIdList;
        foreach (Gift_Sheet1 gift in Singleton<LocalModelManager>.GetSingleton().GetGift_Sheet1ModelInstance().GetAllElements())
        {
            if (!unlocked.Contains(gift.ID) && gift.NeedStar <= StarCount)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 结束的局数
    /// </summary>
    private int GameOverTimes
    {
        get { return PlayerPrefs.GetInt("GameOverTimes", 0); }
        set { PlayerPrefs.SetInt("GameOverTimes", value); }
    }

    public void UpdateGameOverTimes()
    {
        GameOverTimes++;
    }

    /// <summary>
    /// 保存最高分, true when this round's score beats the stored best.
    /// </summary>
    public bool SaveHistoryScore()
    {
        if ((int)AllCount > HistoryScore())
        {
            PlayerPrefs.SetInt("HistoryScore", (int)AllCount);
            return true;
        }
        return false;
    }

    public int HistoryScore()
    {
        return PlayerPrefs.GetInt("HistoryScore", 0);
    }

    /// <summary>
    /// 打开结算界面的次数
    /// </summary>
    public int BoardCount
    {
        get { return PlayerPrefs.GetInt("BoardCount", 0); }
        set { PlayerPrefs.SetInt("BoardCount", value); }
    }

    /// <summary>
    /// 是否弹出评分界面: on the 3rd report and every 5th after it (8, 13, ...) until rated.
    /// </summary>
    public bool IsOpenToScoreViewModule()
    {
        return !IsRated && BoardCount % 5 == 3;
    }

    /// <summary>
    /// 是否已评分
    /// </summary>
    public bool IsRated
    {
        get { return PlayerPrefs.GetInt("IsRated", 0) == 1; }
        set { PlayerPrefs.SetInt("IsRated", value ? 1 : 0); }
    }

    /// <summary>
    /// 是否分享过
    /// </summary>
    public bool IsShare
    {
        get { return PlayerPrefs.GetInt("IsShare", 0) == 1; }
        set { PlayerPrefs.SetInt("IsShare", value ? 1 : 0); }
    }
    #endregion

    #region 定时礼包
    /// <summary>
    /// 礼包计时是否开启
    /// </summary>
    public bool IsOpenTimePackage
    {
        get { return PlayerPrefs.GetInt("IsOpenTimePackage", 0) == 1; }
        set { PlayerPrefs.SetInt("IsOpenTimePackage", value ? 1 : 0); }
    }

    /// <summary>
    /// 当前礼包 (a Timegift_Time ID, from 1)
    /// </summary>
    public int CurrentPackageID
    {
        get { return PlayerPrefs.GetInt("CurrentPackageID", 1); }
        set { PlayerPrefs.SetInt("CurrentPackageID", value); }
    }

    /// <summary>
    /// 礼包计时起点; the first read stores now.
    /// </summary>
    public DateTime GetLastLoginTime()
    {
        if (PlayerPrefs.GetString("LastLoginTime", "") == string.Empty)
        {
            SetLastLoginTime();
        }
        return DateTimeTool.StringToDateTime(PlayerPrefs.GetString("LastLoginTime"));
    }

    public void SetLastLoginTime()
    {
        PlayerPrefs.SetString("LastLoginTime", DateTimeTool.DateTimeToString(DateTimeTool.NowTime));
    }

    /// <summary>
    /// 礼包剩余时间: the current package's wait less the time since GetLastLoginTime.
    /// </summary>
    public TimeSpan GetPackageTimeSpan()
    {
        Timegift_Time package = Singleton<LocalModelManager>.GetSingleton().GetTimegift_TimeModelInstance().GetElementById(CurrentPackageID);
        return TimeSpan.FromMinutes(package.WaitMinutes) - (DateTimeTool.NowTime - GetLastLoginTime());
    }

    public bool IsCanPackage()
    {
        return GetPackageTimeSpan() <= TimeSpan.Zero;
    }

    /// <summary>
    /// 礼包是否全部领完
    /// </summary>
    public bool IsFinishPackage()
    {
        return CurrentPackageID > Singleton<LocalModelManager>.GetSingleton().GetTimegift_TimeModelInstance().GetAllElements().Count;
    }
    #endregion

    #region 次日角色
    /// <summary>
    /// 第一次登陆时间; the first read stores now.
    /// </summary>
    public DateTime GetFirstLoginTime()
    {
        if (PlayerPrefs.GetString("FirstLoginTime", "") == string.Empty)
        {
            PlayerPrefs.SetString("FirstLoginTime", DateTimeTool.DateTimeToString(DateTimeTool.NowTime));
        }
        return DateTimeTool.StringToDateTime(PlayerPrefs.GetString("FirstLoginTime"));
    }

    /// <summary>
    /// 是否已到第一次登陆的第二天
    /// </summary>
    public bool IsNextDay()
    {
        return DateTimeTool.NowTime.Date > GetFirstLoginTime().Date;
    }

    /// <summary>
    /// 距第一次登陆后的零点的时间
    /// </summary>
    public TimeSpan GetNextDayTimeSpan()
    {
        return GetFirstLoginTime().Date.AddDays(1) - DateTimeTool.NowTime;
    }

    /// <summary>
    /// 次日角色是否已领取
    /// </summary>
    public bool PullNextDay
    {
        get { return PlayerPrefs.GetInt("PullNextDay", 0) == 1; }
        set { PlayerPrefs.SetInt("PullNextDay", value ? 1 : 0); }
    }
    #endregion
}
