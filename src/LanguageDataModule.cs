using UnityEngine;


public class LanguageDataModule : DataModule
{
    /// <summary>
    /// 当前语言, English until one is chosen.
    /// </summary>
    public LanguageType CurrentLanguage
    {
        get
        {
            return (LanguageType)PlayerPrefs.GetInt("CurrentLanguage", (int)LanguageType.ENGLISH);
        }
    }

    private void SetCurrentLanguage(LanguageType languageType)
    {
        PlayerPrefs.SetInt("CurrentLanguage", (int)languageType);
    }

    public string GetName()
    {
        return DataNames.LANGUAGE;
    }

    public void SubscribeEvents(EventSystem eventSystem)
    {
        // Event 24 carries the chosen LanguageType.
        eventSystem.SubscribeEvent((int)EventType.HANDLE_LANGUAGE_CHANGE, this);
    }

    public void HandleEvent(EventObject eventObject)
    {
        switch (eventObject.m_eventId)
        {
            case (int)EventType.HANDLE_LANGUAGE_CHANGE:
                SetCurrentLanguage((LanguageType)eventObject.m_eventObject);
                break;
        }
    }
}
