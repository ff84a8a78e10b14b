/*
 * Builds and drives the settings panel: a pair of music on/off buttons and a row of twelve
 * language buttons, each held as a SettingButton with its button, label and selection sprite.
 * OnCreate instantiates the prefab, finds children by name and wires the click handlers. OnOpen
 * then matches the selection sprites and texts to the language and audio data modules. Clicks do
 * not change the panel directly: they dispatch an event, and HandleEvent refreshes the sprites,
 * texts and, for music, the global audio volume. HandleEvent is only reached because
 * SubscribeEvents registered this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class SettingViewModule : ViewModule,ILanguage, Module,EventObserver
{
    private GameObject m_gameObject;
    /// <summary>
    /// Keyed by the music state each button selects: true holds the open-music button and false the
    /// close-music button, so RefreshMusic can light the one whose key equals the current state.
    /// </summary>
    private Dictionary<bool, SettingButton> m_musicButtons = new Dictionary<bool, SettingButton>();
    private UILabel m_musicLabel;
    private UILabel m_languageLabel;
    /// <summary>
    /// One entry per selectable language; RefreshLanguageButtons shows the sprite only for the key
    /// equal to the active language.
    /// </summary>
    private Dictionary<LanguageType, SettingButton> m_languageButtons = new Dictionary<LanguageType, SettingButton>();
    private GameObject m_closeButton;

    /// <summary>
    /// Looked up from the DataModuleManager on every access rather than cached in a field.
    /// </summary>
    private LanguageDataModule GetLanguageDataModule
    {
        get
        {
            return  DataModuleManager.GetSingleton().GetDataModule<LanguageDataModule>(DataNames.LANGUAGE);
        }
    }

    private AudioDataModule GetAudioDataModule
    {
        get
        {
            return DataModuleManager.GetSingleton().GetDataModule<AudioDataModule>(DataNames.AUDIO);
        }
    }

    public string GetName()
    {
        return ViewNames.SETTING;
    }

    /// <summary>
    /// Must run only once per instance, because the dictionaries are filled with Add, which throws
    /// ArgumentException on a repeated key. Every collections lookup throws KeyNotFoundException if
    /// the prefab lacks a child of that exact name, so renaming a prefab child means changing the
    /// matching string here.
    /// </summary>
    public GameObject OnCreate()
    {
        m_gameObject = GameObject.Instantiate(ResourcesManager.Load<GameObject>("Prefab/UI/opitionUI"));
        // Maps child names to objects; each button below is built from three children that share a
        // base name plus Label and Sprite suffixes, for example German, GermanLabel and
        // GermanSprite.
        Dictionary<string, GameObject> collections = ViewTools.collectAllGameObjects(m_gameObject);

        m_musicButtons.Add(true, new SettingButton() { m_button = collections["openMusic"], m_label = collections["openMusicLabel"], m_sprite = collections["openMusicSprite"] });
        m_musicButtons.Add(false, new SettingButton() { m_button = collections["closeMusic"], m_label = collections["closeMusicLabel"], m_sprite = collections["closeMusicSprite"] });
        // These handlers only dispatch the music event; the sprite swap and volume change happen
        // later in HandleEvent.
        UIEventListener.Get(m_musicButtons[true].m_button).onClick = OnClickOpenMusic;
        UIEventListener.Get(m_musicButtons[false].m_button).onClick = OnClickCloseMusic;

        m_languageButtons.Add(LanguageType.ENGLISH, new SettingButton() { m_button = collections["english"], m_label = collections["englishLabel"], m_sprite = collections["englishSprite"] });
        m_languageButtons.Add(LanguageType.ITALIAN, new SettingButton() { m_button = collections["Italian"], m_label = collections["ItalianLabel"], m_sprite = collections["ItalianSprite"] });
        m_languageButtons.Add(LanguageType.SPANISH, new SettingButton() { m_button = collections["Spanish"], m_label = collections["SpanishLabel"], m_sprite = collections["SpanishSprite"] });
        m_languageButtons.Add(LanguageType.ARABIC, new SettingButton() { m_button = collections["Arabic"], m_label = collections["ArabicLabel"], m_sprite = collections["ArabicSprite"] });
        m_languageButtons.Add(LanguageType.PORTUGUESE, new SettingButton() { m_button = collections["Portuguese"], m_label = collections["PortugueseLabel"], m_sprite = collections["PortugueseSprite"] });
        m_languageButtons.Add(LanguageType.GERMAN, new SettingButton() { m_button = collections["German"], m_label = collections["GermanLabel"], m_sprite = collections["GermanSprite"] });
        m_languageButtons.Add(LanguageType.RUSSIAN, new SettingButton() { m_button = collections["Russian"], m_label = collections["RussianLabel"], m_sprite = collections["RussianSprite"] });
        m_languageButtons.Add(LanguageType.JAPANESE, new SettingButton() { m_button = collections["Japanese"], m_label = collections["JapaneseLabel"], m_sprite = collections["JapaneseSprite"] });
         m_languageButtons.Add(LanguageType.KOREAN, new SettingButton() { m_button = collections["Korean"], m_label = collections["KoreanLabel"], m_sprite = collections["KoreanSprite"] });
         m_languageButtons.Add(LanguageType.FRENCH, new SettingButton() { m_button = collections["French"], m_label = collections["FrenchLabel"], m_sprite = collections["FrenchSprite"] });
         m_languageButtons.Add(LanguageType.CHINESE, new SettingButton() { m_button = collections["Chinese"], m_label = collections["ChineseLabel"], m_sprite = collections["ChineseSprite"] });
         m_languageButtons.Add(LanguageType.TRADITIONALCHINESE, new SettingButton() { m_button = collections["TraditionalChinese"], m_label = collections["TraditionalChineseLabel"], m_sprite = collections["TraditionalChineseSprite"] });
         
        // Each language button gets its own handler, which plays the click sound and dispatches
        // the language that button stands for.
        UIEventListener.Get(m_languageButtons[LanguageType.ENGLISH].m_button).onClick = OnClickEnglish;
        UIEventListener.Get(m_languageButtons[LanguageType.ITALIAN].m_button).onClick = OnClickItalian;
        UIEventListener.Get(m_languageButtons[LanguageType.SPANISH].m_button).onClick = OnClickSpanish;
        UIEventListener.Get(m_languageButtons[LanguageType.ARABIC].m_button).onClick = OnClickArabic;
        UIEventListener.Get(m_languageButtons[LanguageType.PORTUGUESE].m_button).onClick = OnClickPortuguese;
        UIEventListener.Get(m_languageButtons[LanguageType.GERMAN].m_button).onClick = OnClickGerman;
        UIEventListener.Get(m_languageButtons[LanguageType.RUSSIAN].m_button).onClick = OnClickRussian;


        UIEventListener.Get(m_languageButtons[LanguageType.JAPANESE].m_button).onClick = OnClickJapanese;
        UIEventListener.Get(m_languageButtons[LanguageType.KOREAN].m_button).onClick = OnClickKorean;
        UIEventListener.Get(m_languageButtons[LanguageType.FRENCH].m_button).onClick = OnClickFrench;
        UIEventListener.Get(m_languageButtons[LanguageType.CHINESE].m_button).onClick = OnClickChinese;
        UIEventListener.Get(m_languageButtons[LanguageType.TRADITIONALCHINESE].m_button).onClick = OnClickTraditionalchinese;

        m_musicLabel = collections["musicLabel"].GetComponent<UILabel>();
         m_languageLabel = collections["languageLabel"].GetComponent<UILabel>();
         m_closeButton = collections["CloseButton"];
         UIEventListener.Get(m_closeButton).onClick = OnClickCloseButton;
         return m_gameObject;
    }

    /// <summary>
    /// Matches the panel to stored state each time it opens, because HandleEvent drops events that
    /// arrive before OnCreate. The language sprite and texts come from
    /// LanguageDataModule.CurrentLanguage and the music sprite from AudioDataModule.IsAudioOpen.
    /// </summary>
    public void OnOpen()
    {
        RefreshLanguageButtons(GetLanguageDataModule.CurrentLanguage);
        OnLanguageChange(GetLanguageDataModule.CurrentLanguage);
        RefreshMusic(GetAudioDataModule.IsAudioOpen);
    }

    public void OnClose()
    {

    }

    /**
 * Subscribe Events
 */
    public void SubscribeEvents(EventSystem eventSystem)
    {
        // Registers for language changes and for event id 25, the music on/off event that
        // OnMusicEvent dispatches with a bool payload.
        eventSystem.SubscribeEvent((int)EventType.HANDLE_LANGUAGE_CHANGE, this);
        eventSystem.SubscribeEvent(25, this);
    }

    public void HandleEvent(EventObject eventObject) 
    {
        // Events that arrive before OnCreate has built the panel are ignored, since the sprites
        // and labels would still be null at that point.
        if (m_gameObject == null)
        {
            return;
        }
        switch (eventObject.m_eventId)
        {
            case (int)EventType.HANDLE_LANGUAGE_CHANGE:
                // The payload is the LanguageType sent by OnLanguageEvent; a payload of any other
                // type would make this cast throw InvalidCastException.
                LanguageType languageType = (LanguageType)eventObject.m_eventObject;
                RefreshLanguageButtons(languageType);
                OnLanguageChange(languageType);
                break;
            case 25:
                // Unboxes the bool sent by OnMusicEvent: true sets the global AudioListener volume
                // to 1 and false sets it to 0, then the matching button sprite is shown. Because
                // this sits behind the null check above, the volume only changes here once the
                // panel exists.
                bool isOpen = (bool)eventObject.m_eventObject;
                AudioListener.volume = isOpen ? 1 : 0;

                RefreshMusic(isOpen);
                break;
        }
    }

    /// <summary>
    /// Shows the selection sprite for the entry whose key equals languageType and hides the other
    /// eleven, so GERMAN lights only the German sprite. A value with no entry hides all twelve.
    /// </summary>
    private void RefreshLanguageButtons(LanguageType languageType)
    {
        foreach (KeyValuePair<LanguageType, SettingButton> settingButtons in m_languageButtons)
        {
            if (settingButtons.Key == languageType)
            {
                settingButtons.Value.m_sprite.SetActive(true);
            }
            else
            {
                settingButtons.Value.m_sprite.SetActive(false);
            }
        }
    }
         

    /// <summary>
    /// 发送语言变化事件
    /// </summary>
    /// <param name="languageType"></param>
    private void OnLanguageEvent(LanguageType languageType)
    {
        // Goes through the global EventSystem singleton, so this view's own HandleEvent receives
        // it along with any other subscriber, and the panel refresh happens there.
        EventSystem.GetSingleton().DispatchEvent(new EventObject(
            (int)EventType.HANDLE_LANGUAGE_CHANGE, languageType));
    }

    /// <summary>
    /// 刷新音乐界面
    /// </summary>
    /// <param name="isOpen"></param>
    private void RefreshMusic(bool isOpen)
    {
        // With only the true and false keys, exactly one of the two music sprites ends up active:
        // isOpen true shows the open-music sprite and false shows the close-music sprite.
        foreach (KeyValuePair<bool, SettingButton> settingButtons in m_musicButtons)
        {
            if (settingButtons.Key == isOpen)
            {
                settingButtons.Value.m_sprite.SetActive(true);
            }
            else
            {
                settingButtons.Value.m_sprite.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 打开关闭音乐事件
    /// </summary>
    /// <param name="isOpen"></param>
    private void OnMusicEvent(bool isOpen)
    {
        // Uses the same raw id 25 as SubscribeEvents and HandleEvent; all three must stay in step
        // for the music toggle to reach the handler.
        EventSystem.GetSingleton()
            .DispatchEvent(new EventObject(25, isOpen));
    }

    /// <summary>
    /// Pressing the button that is already selected still dispatches the event, and HandleEvent
    /// just applies the same volume and sprite again.
    /// </summary>
    private void OnClickOpenMusic(GameObject obj)
    {
        OnMusicEvent(true);
        AudioPlayer.Builder().PlayAudio("Pack/Music/Button", 1);
    }

    private void OnClickCloseMusic(GameObject obj)
    {
        OnMusicEvent(false);
        AudioPlayer.Builder().PlayAudio("Pack/Music/Button", 1);
    }

    /// <summary>
    /// The language handlers play the click sound first and then dispatch; they differ only in the
    /// LanguageType they pass.
    /// </summary>
    private void OnClickEnglish(GameObject obj)
    {
        AudioPlayer.Builder().PlayAudio("Pack/Music/Button", 1);
        OnLanguageEvent(LanguageType.ENGLISH);
    }

    private void OnClickItalian(GameObject obj)
    {
        AudioPlayer.Builder().PlayAudio("Pack/Music/Button", 1);
        OnLanguageEvent(LanguageType.ITALIAN);
    }

    private void OnClickSpanish(GameObject obj)
    {
        AudioPlayer.Builder().PlayAudio("Pack/Music/Button", 1);
        OnLanguageEvent(LanguageType.SPANISH);
    }

    private void OnClickArabic(GameObject obj)
    {
        AudioPlayer.Builder().PlayAudio("Pack/Music/Button", 1);
        OnLanguageEvent(LanguageType.ARABIC);
    }

    private void OnClickPortuguese(GameObject obj)
    {
        AudioPlayer.Builder().PlayAudio("Pack/Music/Button", 1);
        OnLanguageEvent(LanguageType.PORTUGUESE);
    }

    private void OnClickGerman(GameObject obj)
    {
        AudioPlayer.Builder().PlayAudio("Pack/Music/Button", 1);
        OnLanguageEvent(LanguageType.GERMAN);
    }

    private void OnClickRussian(GameObject obj)
    {
        AudioPlayer.Builder().PlayAudio("Pack/Music/Button", 1);
        OnLanguageEvent(LanguageType.RUSSIAN);
    }

    private void OnClickJapanese(GameObject obj)
    {
        AudioPlayer.Builder().PlayAudio("Pack/Music/Button", 1);
        OnLanguageEvent(LanguageType.JAPANESE);
    }

    private void OnClickKorean(GameObject obj)
    {
        AudioPlayer.Builder().PlayAudio("Pack/Music/Button", 1);
        OnLanguageEvent(LanguageType.KOREAN);
    }

    private void OnClickFrench(GameObject obj)
    {
        AudioPlayer.Builder().PlayAudio("Pack/Music/Button", 1);
        OnLanguageEvent(LanguageType.FRENCH);
    }

    private void OnClickChinese(GameObject obj)
    {
        AudioPlayer.Builder().PlayAudio("Pack/Music/Button", 1);
        OnLanguageEvent(LanguageType.CHINESE);
    }

    private void OnClickTraditionalchinese(GameObject obj)
    {
        AudioPlayer.Builder().PlayAudio("Pack/Music/Button", 1);
        OnLanguageEvent(LanguageType.TRADITIONALCHINESE);
    }

    /// <summary>
    /// Closes the view through ViewModuleManager by its name; OnClose here has nothing to release.
    /// </summary>
    private void OnClickCloseButton(GameObject obj)
    {
        AudioPlayer.Builder().PlayAudio("Pack/Music/Button", 1);
        ViewModuleManager.GetSingleton().CloseView(ViewNames.SETTING);
    }

    /// <summary>
    /// Header texts are fetched by numeric text id from LanguageManager at call time rather than
    /// stored, so each call shows whatever LanguageManager returns at that moment.
    /// </summary>
    private void SetMusicLabel() { m_musicLabel.text = LanguageManager.GetInfoByID(13);}
    private void SetLanguageLabel() { m_languageLabel.text = LanguageManager.GetInfoByID(14); }
    private void SetOpenMusicLabel() 
    {
        // The label child is stored as a GameObject, so its UILabel component is fetched on every
        // call.
        m_musicButtons[true].m_label.GetComponent<UILabel>().text = LanguageManager.GetInfoByID(15);
    }

    private void SetCloseMusicLabel()
    {
        m_musicButtons[false].m_label.GetComponent<UILabel>().text = LanguageManager.GetInfoByID(16);
    }

    /// <summary>
    /// Rewrites all four texts. The languageType argument is not read; the strings come from
    /// LanguageManager.GetInfoByID.
    /// </summary>
    public void OnLanguageChange(LanguageType languageType)
    {
        SetMusicLabel();
        SetLanguageLabel();
        SetOpenMusicLabel();
        SetCloseMusicLabel();
    }

    /// <summary>
    /// Groups the three children of one option: the clickable object, its text and the sprite that
    /// is switched on to mark it as selected.
    /// </summary>
    public class SettingButton
    {
        public GameObject m_button;
        public GameObject m_label;
        public GameObject m_sprite;
    }
}
