using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Shows the role of the next day. From the next day on its button unlocks the role (event 19) and marks
/// the next-day role as taken; it closes this view and opens the start view again.
/// </summary>
public class RoleLockViewModule : ViewModule, ILanguage, Module, EventObserver
{
    private GameObject m_gameObject;
    private GameObject m_unlockButton;
    private UILabel m_roleLabel;
    private UILabel m_unlockLabel;

    private GameDataModule GetGameDataModule
    {
        get
        {
            return DataModuleManager.GetSingleton().GetDataModule<GameDataModule>(DataNames.GAME);
        }
    }

    public GameObject OnCreate()
    {
        m_gameObject = GameObject.Instantiate(ResourcesManager.Load<GameObject>("Prefab/UI/RoleLockUI"));
        Dictionary<String, GameObject> collections = ViewTools.collectAllGameObjects(m_gameObject);
        m_roleLabel = collections["roleLabel"].GetComponent<UILabel>();
        m_unlockButton = collections["unlockButton"];
        m_unlockLabel = collections["unlockLabel"].GetComponent<UILabel>();

        UIEventListener.Get(m_unlockButton).onClick = OnClickUnlockButton;
        return m_gameObject;
    }

    public string GetName()
    {
        return ViewNames.ROLELOCK;
    }

    public void OnOpen()
    {
        OnLanguageChange(DataModuleManager.GetSingleton().GetDataModule<LanguageDataModule>(DataNames.LANGUAGE)
            .CurrentLanguage);
    }

    public void OnClose()
    {
    }

    public void SubscribeEvents(EventSystem eventSystem)
    {
        eventSystem.SubscribeEvent((int)EventType.HANDLE_LANGUAGE_CHANGE, this);
    }

    public void HandleEvent(EventObject eventObject)
    {
        if (m_gameObject == null)
        {
            return;
        }

        switch (eventObject.m_eventId)
        {
            case (int)EventType.HANDLE_LANGUAGE_CHANGE:
                LanguageType languageType = (LanguageType)eventObject.m_eventObject;
                OnLanguageChange(languageType);
                break;
        }
    }

    private void OnClickUnlockButton(GameObject obj)
    {
        // The start view opens this view during the countdown too; the role is only given from the next day on.
        if (GetGameDataModule.IsNextDay())
        {
            Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject((int)EventTypes.NEXT_DAY_UNLOCK_ROLE, null));
            GetGameDataModule.PullNextDay = true;
        }
        ViewModuleManager.GetSingleton().CloseView(ViewNames.ROLELOCK);
        // Opening the start view again hides its next-day button, now that PullNextDay is set.
        ViewModuleManager.GetSingleton().OpenView(ViewNames.GAME_START_VIEW);
    }

    public void OnLanguageChange(LanguageType languageType)
    {
        m_roleLabel.text = LanguageManager.GetInfoByID(3);
        m_unlockLabel.text = LanguageManager.GetInfoByID(4);
    }
}
