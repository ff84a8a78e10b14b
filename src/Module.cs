using UnityEngine;

public interface Module : EventObserver
{
    string GetName();
    void SubscribeEvents(EventSystem eventSystem);
}

public interface DataModule : Module
{
}

public interface ViewModule : Module
{
    GameObject OnCreate();
    void OnOpen();
    void OnClose();
}

public interface ILanguage
{
    void OnLanguageChange(LanguageType languageType);
}
