/*
 * Shows a share card with the last score, then shares it and closes itself without user input.
 * OnCreate finds the score and caption labels. OnOpen copies the score text from the report view,
 * fills the captions, requests a screenshot and starts a coroutine that shares the image after one
 * second. The coroutine closes the view one second after that, about two seconds in all. Language
 * events only rewrite the two captions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShareViewModule : ViewModule,ILanguage, Module,EventObserver
{
    private GameObject m_gameObject;
    //分数
    private UILabel m_scoreNumber;
    private UILabel m_scoreLabel;
    private UILabel m_challengeMeLabel;

    private GameDataModule GetGameDataModule
    {
        get
        {
            return DataModuleManager.GetSingleton().GetDataModule<GameDataModule>(DataNames.GAME);
        }
    }

    public string GetName()
    {
        return ViewNames.SHARE;
    }

    public GameObject OnCreate()
    {
        m_gameObject = GameObject.Instantiate(ResourcesManager.Load<GameObject>("Prefab/UI/ShareUI"));
        Dictionary<string, GameObject> collections = ViewTools.collectAllGameObjects(m_gameObject);

        m_scoreNumber = collections["ScoreNumber"].GetComponent<UILabel>();
        m_scoreLabel = collections["Score"].GetComponent<UILabel>();
        m_challengeMeLabel = collections["ChallengeMe"].GetComponent<UILabel>();

        return m_gameObject;
    }
    public void OnOpen()
    {
        // Reads the text already shown by the report view's ScoreNumber label, so that view must
        // be created and filled before this one opens.
        m_scoreNumber.text = ViewModuleManager.GetSingleton().GetViewModule<ReportViewModule>(ViewNames.REPORT_VIEW).ScoreNumber.text;

        OnLanguageChange(DataModuleManager.GetSingleton().GetDataModule<LanguageDataModule>(DataNames.LANGUAGE)
            .CurrentLanguage);
        // The screenshot is requested before the coroutine starts, which leaves the one-second
        // wait between the capture call and OnShareImage.
        ShareUtils.m_builder.CaptureScreenshot();
        CoroutineManager.CreateCoroutine(CoroutineManagerType.SHAREVIEWMODULE,Wait(1));
        // Records in GameDataModule that a share has happened; nothing in this class sets the flag
        // back to false.
        if(!GetGameDataModule.IsShare)
        {
            GetGameDataModule.IsShare = true;
        }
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
        if (m_gameObject == null)
        {
            return;
        }

        switch (eventObject.m_eventId)
        {
            case (int)EventType.HANDLE_LANGUAGE_CHANGE:
                LanguageType type = (LanguageType)eventObject.m_eventObject;
                OnLanguageChange(type);
                break;
        }
    }

    /// <summary>
    /// Registered under CoroutineManagerType.SHAREVIEWMODULE, and it removes that entry itself as
    /// its last step, after closing the view.
    /// </summary>
    IEnumerator Wait(float time)
    {
        yield return new WaitForSeconds(time);
        ShareUtils.m_builder.OnShareImage(0f);
        yield return new WaitForSeconds(1);
        ViewModuleManager.GetSingleton().CloseView(ViewNames.SHARE);
        CoroutineManager.DestroyCoroutine(CoroutineManagerType.SHAREVIEWMODULE);
    }
    public void OnLanguageChange(LanguageType languageType)
    {
        m_scoreLabel.text = LanguageManager.GetInfoByID(24);
        m_challengeMeLabel.text = LanguageManager.GetInfoByID(25);
    }
}
