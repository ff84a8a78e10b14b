/*
 * Creates the play screen from a prefab, caches its score label, star label and floating-score
 * panel, and keeps them in step with the game data module. OnCreate must run before the other
 * methods, since they use the cached components. OnOpen shows the current score and stars and
 * clears leftover floating scores; after that, events subscribed in SubscribeEvents update the
 * labels or add floating scores while the screen is active.
 */
using System.Collections.Generic;
using UnityEngine;

/*
 * 游戏界面的视图层模块，用于分数、星星数量及飘分效果的展示
 */
public class PlayViewModule : ViewModule
{
    public GameDataModule GetGameDataModule
    {
        get
        {
            // Looked up on every access rather than cached, so it always returns whatever module
            // the manager currently holds.
            return Singleton<DataModuleManager>.GetSingleton().GetDataModule<GameDataModule>(DataNames.GAME);
        }
    }

    //获得必要的组件引用
    public GameObject OnCreate()
    {
        m_gameobject = GameObject.Instantiate(ResourcesManager.Load<GameObject>("Prefab/UI/PlayUI"));
        // Looking up the next three names throws KeyNotFoundException if the prefab lacks an
        // object with that name.
        m_gameobjectDic = ViewTools.collectAllGameObjects(m_gameobject);
        ScoreLabel = m_gameobjectDic["ScoreLabel"].GetComponent<UILabel>();
        m_waftingPanel = m_gameobjectDic["WaftingPanel"].GetComponent<UIPanel>();
        m_starNum = m_gameobjectDic["StarNum"].GetComponent<UILabel>();

        return m_gameobject;
    }

    //打开界面所需要进行的初始化操作
    public void OnOpen()
    {
        ScoreLabel.text = ((int)GetGameDataModule.AllCount).ToString();
        SetStarNumber(GetGameDataModule.StarCount);
        // Removes floating scores left over from an earlier opening of the screen.
        DestroyWafting();
    }

    //关闭界面所需要进行的操作
    public void OnClose()
    {
    }

    //返回本模块的名称
    public string GetName()
    {
        return ViewNames.PLAY_VIEW;
    }

    public void SubscribeEvents(EventSystem eventSystem)
    {
        eventSystem.SubscribeEvent(EventId.Score_CHANGE, this);
        eventSystem.SubscribeEvent(EventId.WAFTINGSCORE, this);
        eventSystem.SubscribeEvent(EventId.STAR, this);
    }

    public void HandleEvent(EventObject eventObject)
    {
        // Events that arrive before OnCreate or while the screen is hidden are dropped; OnOpen
        // brings the score and stars up to date again.
        if ((null == m_gameobject) || (false == m_gameobject.activeSelf))
        {
            return;
        }
        switch (eventObject.m_eventId)
        {
            case EventId.Score_CHANGE:
                {
                    if (ScoreLabel != null)
                    {
                        ScoreLabel.text = ((int)GetGameDataModule.AllCount).ToString();
                    }
                }
                break;
            case EventId.WAFTINGSCORE:
                {
                    // The payload must be a WaftingScoreData here, and a boxed int for STAR; any
                    // other type makes the cast throw InvalidCastException.
                    WaftingScoreData data = (WaftingScoreData)eventObject.m_eventObject;
                    CreateWafting(data);
                }
                break;
            case EventId.STAR:
                {
                    int number = (int)eventObject.m_eventObject;
                    SetStarNumber(number);
                }
                break;
            default:
                break;
        }
    }

    private void DestroyWafting()
    {
        WaftingScoreScript[] wafts = m_waftingPanel.GetComponentsInChildren<WaftingScoreScript>();
        for (int i = 0; i < wafts.Length; ++i)
        {
            wafts[i].DestroyLocal(0f);
        }
    }

    private void CreateWafting(WaftingScoreData data)
    {
        WaftingScoreScript.Builder(m_waftingPanel.transform, data);
    }

    private void SetStarNumber(int number)
    {
        m_starNum.text = number.ToString();
    }

    private GameObject m_gameobject;

    //按名称索引的界面物体引用
    private Dictionary<string, GameObject> m_gameobjectDic;

    private UILabel ScoreLabel;
    private UIPanel m_waftingPanel;
    private UILabel m_starNum;
}
