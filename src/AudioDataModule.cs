/*
 * Persists the sound on/off choice in PlayerPrefs; it is changed only through event 25, and
 * IsAudioOpen reports on until a value is stored.
 */
using UnityEngine;


public class AudioDataModule : DataModule
{
    /// <summary>
    /// 声音是否播放
    /// </summary>
    public bool IsAudioOpen
    {
        get
        {
            return PlayerPrefs.GetInt("IsAudioOpen", 1) == 1;
        }
    }

    private void SetIsAudioOpen(bool isAudioOpen)
    {
        PlayerPrefs.SetInt("IsAudioOpen", isAudioOpen ? 1 : 0);
    }

    public string GetName()
    {
        return DataNames.AUDIO;
    }

    public void SubscribeEvents(EventSystem eventSystem)
    {
        eventSystem.SubscribeEvent(25, this);
    }

    public void HandleEvent(EventObject eventObject)
    {
        switch (eventObject.m_eventId)
        {
            case 25:
                // The payload must be a boxed bool; any other type makes this cast throw.
                bool isOpen = (bool)eventObject.m_eventObject;
                SetIsAudioOpen(isOpen);
                break;
        }
    }
}
