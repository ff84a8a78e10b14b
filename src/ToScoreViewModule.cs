/*
 * Runs the rate-the-game prompt: a panel with a go-to button that opens the store page and a
 * refuse button. OnCreate instantiates the prefab, and Load finds the two buttons and four text
 * labels, pairing each label with a text id in a LanguageLabel. Both buttons play the click sound,
 * close the panel and set GameDataModule.IsRated to true, so either answer marks the prompt as
 * handled.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ToScoreViewModule : ViewModule, ILanguage, Module,EventObserver
{
    private GameObject m_gameObject;
    private GameObject m_goto;
    private GameObject m_goout;
    private string m_urlPath = "https://play.google.com/store/apps/details?id=com.privifen.taptodash";//安卓评价界面
    /// <summary>
    /// Filled once in Load; OnLanguageChange walks this list, so a new translated label needs an
    /// entry added here.
    /// </summary>
    private List<LanguageLabel> m_languageLabels = new List<LanguageLabel>();

    private GameDataModule GetGameDataModule
    {
        get
        {
            return DataModuleManager.GetSingleton().GetDataModule<GameDataModule>(DataNames.GAME);
        }
    }
    public GameObject OnCreate()
    {
        m_gameObject = GameObject.Instantiate(ResourcesManager.Load<GameObject>("Prefab/UI/gradeUI"));
        Load();
        return m_gameObject;
    }

    public string GetName()
    {
        return ViewNames.TOSCORE;
    }

    public void OnOpen()
    {
        OnLanguageChange(DataModuleManager.GetSingleton().GetDataModule<LanguageDataModule>(DataNames.LANGUAGE)
            .CurrentLanguage);
    }

    public void OnClose()
    {
    }

    /**
 * Subscribe Events
 */
    public void SubscribeEvents(EventSystem eventSystem)
    {
        eventSystem.SubscribeEvent((int)EventType.HANDLE_LANGUAGE_CHANGE, this);
    }

    public void HandleEvent(EventObject eventObject)
    {
        // Language events that arrive before OnCreate are ignored; OnOpen fetches the current
        // texts anyway.
        if(m_gameObject == null)
        {return;}

        switch(eventObject.m_eventId)
        {
            case (int)EventType.HANDLE_LANGUAGE_CHANGE:
                LanguageType languageType = (LanguageType)eventObject.m_eventObject;
                OnLanguageChange(languageType);
                break;
        }
    }
    private void Load()
    {
        Dictionary<String, GameObject> collections = ViewTools.collectAllGameObjects(m_gameObject);
        m_goto = collections["gotobutton"];
        m_goout = collections["refusebutton"];
       
        // Each entry binds a label to its text id, 18 to 21, and OnLanguageChange rewrites them in
        // list order.
        m_languageLabels.Add(new LanguageLabel(){m_label = collections["txt1"].GetComponent<UILabel>(), m_id = 18});
        m_languageLabels.Add(new LanguageLabel(){m_label = collections["txt2"].GetComponent<UILabel>(), m_id = 19});
        m_languageLabels.Add(new LanguageLabel(){m_label = collections["refuseLabel"].GetComponent<UILabel>(), m_id = 20});
        m_languageLabels.Add(new LanguageLabel(){m_label = collections["gotolabel"].GetComponent<UILabel>(), m_id = 21});
 
        UIEventListener.Get(m_goto).onClick = OnClickGotoButton;
        UIEventListener.Get(m_goout).onClick = OnClickGooutButton;
    }

    public void OpenURL()
    {
        Application.OpenURL(m_urlPath);
    }

    /// <summary>
    /// The panel is closed before the external page opens, and IsRated is set afterwards. Refusing
    /// sets the same flag, so the flag alone does not tell the two answers apart.
    /// </summary>
    private void OnClickGotoButton(GameObject obj)
    {
        AudioPlayer.Builder().PlayAudio("Pack/Music/Button", 1);
        ViewModuleManager.GetSingleton().CloseView(ViewNames.TOSCORE);
        OpenURL();
        GetGameDataModule.IsRated = true;
    }

    private void OnClickGooutButton(GameObject obj)
    {
        AudioPlayer.Builder().PlayAudio("Pack/Music/Button", 1);
        ViewModuleManager.GetSingleton().CloseView(ViewNames.TOSCORE);
        GetGameDataModule.IsRated = true;
    }

    /// <summary>
    /// The languageType argument is not used; each label reads its own id again from
    /// LanguageManager.
    /// </summary>
    public void OnLanguageChange(LanguageType languageType)
    {
        for (int i = 0; i < m_languageLabels.Count; i++) 
        {
            m_languageLabels[i].SetLanguageType();
        }
    }

    /// <summary>
    /// Pairs a label with its text id, so refreshing every text is one loop rather than one setter
    /// per label.
    /// </summary>
    private class LanguageLabel
    {
        public UILabel m_label;
        public int m_id;

        public void SetLanguageType()
        {
            m_label.text = LanguageManager.GetInfoByID(m_id);
        }
    }
}
