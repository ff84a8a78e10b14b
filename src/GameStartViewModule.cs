/*
 * Runs the start screen: it builds the UI from the MainUI prefab, finds its named children, and
 * wires their click handlers. OnOpen opens a one-second gate before a tap on the background or
 * hand can start the game, and picks the next-day button's state from game data. HandleEvent
 * reacts to role-lock, star, direct-play and language events. The role-lock events set
 * m_roleLockType and gift, which UnLockHandler reads later. Starting the game closes this view,
 * requests a state change, and after a short coroutine turns input listening back on and
 * dispatches GAME_READY. Every coroutine here is created under the one GAMESTARTVIEWMODULE key
 * that OnClose passes to DestroyCoroutine.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using LocalModels.Bean;
/// <summary>
/// 开始界面的脚本
/// </summary>
public class GameStartViewModule : ViewModule,ILanguage
{
    /// <summary>
    /// Root of the instantiated prefab; it stays null until OnCreate runs, and HandleEvent ignores
    /// every event while it is null.
    /// </summary>
    private GameObject m_gameobject = null;
    /// <summary>
    /// Maps child names to objects; the lookups in OnCreate index it directly, so each key must
    /// match a child name exactly as written or the Dictionary indexer throws KeyNotFoundException.
    /// </summary>
    private Dictionary<string, GameObject> m_gameobjectDic;
    // Logo
    private GameObject m_logo = null;
    private UISprite MainUISprite = null;
    /// <summary>
    /// Start-game gate: OnOpen sets it false, and the OnisCanClickMainUISprite coroutine sets it
    /// true one second later.
    /// </summary>
    private bool m_isCanOpen = false;
    private NextDayButton m_nextDayButton;
    private UIButton UnlockButton = null;
    private UILabel CostNum = null;
    // 手型
    private GameObject HAND = null;
    private BoxCollider bgBoxCollider = null;
    /// <summary>
    /// Payload of the latest role-lock event; UnLockHandler reads its ID when unlocking.
    /// </summary>
    private Gift_Sheet1 gift = null;
    private UILabel starNum = null;
    private GameObject unlockedBg = null;
    private GameObject lockedBg = null;
    private GameObject RATE=null;
    private GameObject Option=null;
    private UILabel PromptLabel=null;

    // 最终角色的状态
    private RoleLockType m_roleLockType;
    //解锁文本
    private UILabel m_unlockLabel =null;
    //HAND文本
    private UILabel m_HANDLabel = null;

    public string GetName()
    {
        return ViewNames.GAME_START_VIEW;
    }

    public GameObject OnCreate()
    {
        m_gameobject = GameObject.Instantiate<GameObject>(ResourcesManager.Load<GameObject>("Prefab/UI/MainUI"));

        m_gameobjectDic = ViewTools.collectAllGameObjects(m_gameobject);
        bgBoxCollider = m_gameobjectDic["WindowBackground"].GetComponent<BoxCollider>();
        MainUISprite = m_gameobjectDic["WindowBackground"].GetComponent<UISprite>();
        unlockedBg = m_gameobjectDic["unlockedBg"];
        lockedBg = m_gameobjectDic["lockedBg"];
        m_logo = m_gameobjectDic["TITLE"];
        HAND = m_gameobjectDic["HAND"];
        RATE = m_gameobjectDic["RATE"];
        Option = m_gameobjectDic["Opition"];
        PromptLabel = m_gameobjectDic["PomptLabel"].GetComponent<UILabel>();
        starNum = m_gameobjectDic["starNum"].GetComponent<UILabel>();
        // The background sprite and the hand share one handler, so either one starts the game once
        // the gate is open.
        UIEventListener.Get(MainUISprite.gameObject).onClick= MainUISpriteClick;
        UIEventListener.Get(HAND.gameObject).onClick = MainUISpriteClick;
        UIEventListener.Get(RATE.gameObject).onClick = RATESpriteClick;
        UIEventListener.Get(Option.gameObject).onClick = OptionSpriteClick;

        // Bundles the next-day button's parts so SwitchLockState, RestText and SetNextButtonLabel
        // can reach them together.
        m_nextDayButton = new NextDayButton()
        {
            m_button = m_gameobjectDic["NextDayButton"],
            m_roleIcon = m_gameobjectDic["NextDayIcon"],
            m_lockSprite = m_gameobjectDic["NextDaySprite"],
            m_text = m_gameobjectDic["NextDayLabel"],
        };

        CostNum = m_gameobjectDic["CostNum"].GetComponent<UILabel>();
        UnlockButton = m_gameobjectDic["UnlockButton"].GetComponent<UIButton>();
        // Every press goes to UnLockHandler, which acts only on the CAN_UNLOCK and CANNOT_UNLOCK
        // states.
        ViewTools.subscribeButtonEvent(UnlockButton.gameObject, new EventDelegate(UnLockHandler));
        m_unlockLabel = m_gameobjectDic["UnlockLebal"].GetComponent<UILabel>();
        m_HANDLabel = m_gameobjectDic["HANDLabel"].GetComponent<UILabel>();
        // The prompt is shown only after a failed unlock tap.
        PromptLabel.gameObject.SetActive(false);
        return m_gameobject;
    }

    public void OnOpen()
    {
        // The coroutine is started before the flag is cleared, but it waits a full second before
        // setting the flag, so the gate stays closed for that second.
        CoroutineManager.CreateCoroutine(CoroutineManagerType.GAMESTARTVIEWMODULE,OnisCanClickMainUISprite());
        m_isCanOpen = false;
        // With PullNextDay set the button is hidden. Otherwise the first-login time is fetched and
        // IsNextDay chooses between the ready and countdown states.
        if (!GetGameDataModule().PullNextDay)
        {
            GetGameDataModule().GetFirstLoginTime();
            if (GetGameDataModule().IsNextDay())
            {
                SwitchLockState(LockState.UNLOCK);
            }
            else
            {
                SwitchLockState(LockState.LOCK);
            }
        }
        else
        {
            SwitchLockState(LockState.NULL);
        }
        starNum.text = GetGameDataModule().StarCount.ToString();
        // Labels are reapplied on every open, so text set while the view was closed is not left
        // stale.
        OnLanguageChange(Singleton<DataModuleManager>.GetSingleton().GetDataModule<LanguageDataModule>(DataNames.LANGUAGE).CurrentLanguage);
    }

    public void OnClose()
    {
        CoroutineManager.DestroyCoroutine(CoroutineManagerType.GAMESTARTVIEWMODULE);
    }

    /// <summary>
    /// 注册对应模块处理的事件
    /// </summary>
    /// <param name="eventSystem"></param>
    public void SubscribeEvents(EventSystem eventSystem)
    {
        eventSystem.SubscribeEvent((int)EventType.AFTER_BACK_TO_HOME_PROCESSOR,this);
        eventSystem.SubscribeEvent((int)EventType.HOME_HANDLE_ROLE_LOCK_UNLOCKED, this);
        eventSystem.SubscribeEvent((int)EventType.HOME_HANDLE_ROLE_LOCK_LOCKED, this);
        eventSystem.SubscribeEvent((int)EventType.HOME_HANDLE_ROLE_LOCK_CAN_UNLOCK, this);
        eventSystem.SubscribeEvent((int)EventType.HANDLE_STAR_CHANGE, this);
        eventSystem.SubscribeEvent((int)EventType.HANDLE_NEXT_DATE_DIRECT_PLAY, this);
        eventSystem.SubscribeEvent((int)EventType.HANDLE_LANGUAGE_CHANGE,this);
    }

    /// <summary>
    /// 处理该模块注册的相关事件
    /// </summary>
    /// <param name="eventObject"></param>
    public void HandleEvent(EventObject eventObject)
    {
        // Events may arrive before OnCreate has built the UI; this check keeps the cases below
        // from touching null fields.
        if (m_gameobject == null) { return; }
        switch (eventObject.m_eventId)
        {
            case (int)EventType.HOME_HANDLE_ROLE_LOCK_UNLOCKED:
                {
                    m_roleLockType = RoleLockType.UNLOCKED;
                        // Only the unlocked state re-enables the background collider. The two
                        // locked states disable it, so tapping the background cannot start the
                        // game then.
                        bgBoxCollider.enabled = true;
                    HAND.SetActive(true);
                    PromptLabel.gameObject.SetActive(false);
                    UnlockButton.gameObject.SetActive(false);
                    // Stopping the tween and zeroing the rotation keeps a wobble started in the
                    // CAN_UNLOCK state from leaving the hidden button tilted.
                    UnlockButton.GetComponent<TweenRotation>().enabled = false;
                    UnlockButton.transform.localRotation = Quaternion.identity;
                    // This case leaves the unlockedBg and lockedBg objects as the previous lock
                    // event set them.
                    gift =eventObject.m_eventObject as Gift_Sheet1;
                }
                break;
            case (int)EventType.HOME_HANDLE_ROLE_LOCK_LOCKED:
                {
                    m_roleLockType = RoleLockType.CANNOT_UNLOCK;
                    bgBoxCollider.enabled = false;
                    HAND.SetActive(false);
                    PromptLabel.gameObject.SetActive(false);
                    UnlockButton.gameObject.SetActive(true);
                    UnlockButton.GetComponent<BoxCollider>().enabled = true;
                    UnlockButton.GetComponent<TweenRotation>().enabled = false;
                    UnlockButton.transform.localRotation = Quaternion.identity;
                    gift = eventObject.m_eventObject as Gift_Sheet1;
                    // The payload must be a Gift_Sheet1, because its NeedStar value fills the cost
                    // label.
                    CostNum.text = gift.NeedStar.ToString();
                    unlockedBg.SetActive(false);
                    lockedBg.SetActive(true);
                   
                }
                break;
            case (int)EventType.HOME_HANDLE_ROLE_LOCK_CAN_UNLOCK:
                {
                    m_roleLockType = RoleLockType.CAN_UNLOCK;
                    bgBoxCollider.enabled = false;
                    HAND.SetActive(false);
                    PromptLabel.gameObject.SetActive(false);
                    UnlockButton.gameObject.SetActive(true);
                    UnlockButton.GetComponent<BoxCollider>().enabled = true;
                    // The tween is reset before PlayForward, so a repeat CAN_UNLOCK event restarts
                    // the wobble from its start pose.
                    TweenRotation tweenRotation = UnlockButton.GetComponent<TweenRotation>();
                    tweenRotation.enabled = true;
                    tweenRotation.ResetToBeginning();
                    tweenRotation.PlayForward();
                    gift = eventObject.m_eventObject as Gift_Sheet1;
                    CostNum.text = gift.NeedStar.ToString();
                    unlockedBg.SetActive(true);
                    lockedBg.SetActive(false); 
                }
                break;
            case (int)EventType.AFTER_BACK_TO_HOME_PROCESSOR:
                {
                    // Hides the next-day button only while the view's root is active. Hiding it
                    // also ends a running Wait chain at its next tick.
                    if(m_gameobject.activeSelf)
                        SwitchLockState(LockState.NULL);
                }
                break;
            //修改星星监听
            case (int)EventType.HANDLE_STAR_CHANGE:
                {
                    // The payload must be a boxed int; unboxing any other type throws
                    // InvalidCastException.
                    int starcount = (int)eventObject.m_eventObject;
                    if (starNum != null)
                    {
                        starNum.text = starcount.ToString();
                    }
                } 
                break;
            case (int)EventType.HANDLE_NEXT_DATE_DIRECT_PLAY:
                {
                    // Goes through the same path as a tap, so this event is also ignored during
                    // the first second after OnOpen.
                    MainUISpriteClick(null);
                } break;
                // 语言修改
            case (int)EventType.HANDLE_LANGUAGE_CHANGE:
                {
                    // The payload must be a boxed LanguageType value.
                    LanguageType languageType =(LanguageType) eventObject.m_eventObject;
                    OnLanguageChange(languageType);
                }
                break;
            default: break;
        }
    }

    public GameDataModule GetGameDataModule()
    {
        return Singleton<DataModuleManager>.GetSingleton().GetDataModule<GameDataModule>(DataNames.GAME);
    }

    //====================data取到了，解锁按钮的点击处理
    public void UnLockHandler()
    {
        
            // 解锁成功
            if (m_roleLockType == RoleLockType.CAN_UNLOCK)
            {
                AudioPlayer.Builder().PlayAudio("Pack/Music/Button", 1);
                // Dispatches the chosen role's ID, then the UNLOCKED event with the same gift.
                // This module is subscribed to the UNLOCKED event, so its HandleEvent case hides
                // the button and re-enables the background.
                Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject((int)EventType.ROLE_LOCK_ADD_ROLE_CHOOSED, gift.ID));
                Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject((int)EventType.HOME_HANDLE_ROLE_LOCK_UNLOCKED, gift));
            }
            // 解锁失败
            if (m_roleLockType == RoleLockType.CANNOT_UNLOCK)
            {
                // Shows localized text 22. Restarting the alpha tween makes each failed tap replay
                // the fade from the beginning.
                PromptLabel.text = LanguageManager.GetInfoByID(22);
                PromptLabel.gameObject.SetActive(true);

                PromptLabel.GetComponent<TweenAlpha>().ResetToBeginning();
                PromptLabel.GetComponent<TweenAlpha>().PlayForward();
        }
        
    }

    /// <summary>
    /// 延迟后允许点击进入游戏，防止用户重复点击进入游戏
    /// </summary>
    /// <returns></returns>
    private IEnumerator OnisCanClickMainUISprite()
    {
        yield return new WaitForSeconds(1f);
        m_isCanOpen = true;
    }

    public IEnumerator delay()
    {
        // Waits briefly before re-enabling operation listening and announcing GAME_READY with
        // PlayerType.EMISSION.
        yield return new WaitForSeconds(0.001f);
        Singleton<GameApp>.GetSingleton().GetState<GameState>(StateNames.GAME).GetGameController.GetOpController.m_opListen.IsListen = true;
        Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject((int)EventType.GAME_READY, PlayerType.EMISSION));
    }

    /// <summary>
    /// 点击开始屏幕处理 --- 进入游戏界面
    /// </summary>
    private void MainUISpriteClick(GameObject gameobject)
    {
        // Taps that arrive before the one-second gate opens are dropped without any effect.
        if (!m_isCanOpen)
        {
            return;
        }

        //销毁自身开始界面
        ViewModuleManager.GetSingleton().CloseView(ViewNames.GAME_START_VIEW);
        //移动到游戏场景
        Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject((int)EventType.CHANGE_GAME_STATE,GameType.STARUP));
        // Listening is switched off in the same call that requests the state change, and switched
        // back on only inside delay().
        Singleton<GameApp>.GetSingleton().GetState<GameState>(StateNames.GAME).GetGameController.GetOpController.m_opListen.IsListen = false;
        CoroutineManager.CreateCoroutine(CoroutineManagerType.GAMESTARTVIEWMODULE,delay());
    }

    private void RATESpriteClick(GameObject gameobject)
    {
        // Calls OpenURL on the registered TOSCORE view module without opening that view.
        ViewModuleManager.GetSingleton().GetViewModule<ToScoreViewModule>(ViewNames.TOSCORE).OpenURL();
    }

    private void OptionSpriteClick(GameObject gameobject)
    {
        ViewModuleManager.GetSingleton().OpenView(ViewNames.SETTING);
    }

    /// <summary>
    /// The countdown and ready states each attach their own handler, but both open the ROLELOCK
    /// view and play the button sound.
    /// </summary>
    private void OnClickNextDayButtonForLock(GameObject gameobject)
    {
        ViewModuleManager.GetSingleton().OpenView(ViewNames.ROLELOCK);
        AudioPlayer.Builder().PlayAudio("Pack/Music/Button", 1.0f);

    }

    private void OnClickNextDayButtonForUnLock(GameObject gameobject)
    {
        ViewModuleManager.GetSingleton().OpenView(ViewNames.ROLELOCK);
        AudioPlayer.Builder().PlayAudio("Pack/Music/Button", 1.0f);
    }

    /// <summary>
    /// 设置Logo隐藏/显示
    /// </summary>
    public void SetActiveLogo(bool active)
    {
        // Safe to call before OnCreate; the call does nothing while the logo has not been looked
        // up.
        if (m_logo != null)
        {
            m_logo.SetActive(active);
        }
    }

    private class NextDayButton
    {
        public GameObject m_button;
        public GameObject m_roleIcon;
        public GameObject m_lockSprite;
        public GameObject m_text;
    }

    /// <summary>
    /// NULL hides the next-day button entirely, and the Wait loop stops once it sees the button
    /// inactive.
    /// </summary>
    enum LockState
    {
        LOCK,
        UNLOCK,
        NULL
    }

    /// <summary>
    /// 切换解锁按钮
    /// </summary>
    private void SwitchLockState(LockState lockState)
    {
        // The tween is fetched once before the switch; only the LOCK and UNLOCK cases use it.
        TweenRotation tweenRotation = m_nextDayButton.m_button.GetComponent<TweenRotation>();
        switch (lockState)
        {
            case LockState.LOCK:
                {
                    m_nextDayButton.m_button.SetActive(true);
                    m_nextDayButton.m_lockSprite.SetActive(false);
                    // Resets the tween, zeroes the rotation and disables the tween, so a button
                    // left spinning from the ready state shows up still during the countdown.
                    tweenRotation.ResetToBeginning();
                    tweenRotation.transform.localRotation = Quaternion.identity;
                    tweenRotation.enabled = false;
                    // Fills the label with the remaining time at once, so it is not blank for the
                    // first half-second before Wait runs.
                    RestText();
                    // Plain assignment replaces the previous handler, so switching states
                    // repeatedly never stacks click handlers.
                    UIEventListener.Get(m_nextDayButton.m_button).onClick=OnClickNextDayButtonForLock;
                    // Starts the half-second refresh loop. It runs until the time is up or the
                    // button is hidden.
                    CoroutineManager.CreateCoroutine(CoroutineManagerType.GAMESTARTVIEWMODULE, Wait());
                }
                break;
            case LockState.UNLOCK:
                {
                    m_nextDayButton.m_button.SetActive(true);
                    m_nextDayButton.m_lockSprite.SetActive(false);
                    tweenRotation.ResetToBeginning();
                    // The wobble plays from its start pose to mark the button as ready.
                    tweenRotation.PlayForward();
                    SetNextButtonLabel();
                    UIEventListener.Get(m_nextDayButton.m_button).onClick=OnClickNextDayButtonForUnLock;
                }
                break;
            case LockState.NULL:
                {
                    m_nextDayButton.m_button.SetActive(false);
                }
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// 解锁倒计时
    /// </summary>
    private IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.5f);
        // A button hidden in the meantime (NULL state) ends the countdown.
        if (!m_nextDayButton.m_button.activeSelf)
        {
            yield break;
        }
        // Each tick refreshes the label and reads the remaining span in one call.
        TimeSpan timespan = RestText();
        // A span of zero or less switches the button to UNLOCK. Any other span schedules a fresh
        // Wait, so the label updates about twice a second.
        if (timespan <= TimeSpan.Zero)
        {
            UnityEngine.Debug.Log("可以开包了！！！");
            SwitchLockState(LockState.UNLOCK);
        }
        else
        {
            CoroutineManager.CreateCoroutine(CoroutineManagerType.GAMESTARTVIEWMODULE, Wait());
        }
    }

    /// <summary>
    /// 获得解锁下一个角色倒计时
    /// </summary>
    /// <returns></returns>
    private TimeSpan RestText()
    {
        TimeSpan timespan = Singleton<DataModuleManager>.GetSingleton().GetDataModule<GameDataModule>(DataNames.GAME).GetNextDayTimeSpan();
        // Uses the Hours, Minutes and Seconds components, each padded to two digits: 3 h 5 min 9 s
        // shows as 03:05:09.
        m_nextDayButton.m_text.GetComponent<UILabel>().text = timespan.Hours.ToString("00") + ":"
                                                                   + timespan.Minutes.ToString("00") + ":"
                                                                   + timespan.Seconds.ToString("00");

        return timespan;
    }


    /// <summary>
    /// 设置下一步按钮文本标签
    /// </summary>
    private void SetNextButtonLabel()
    {
        if(m_nextDayButton != null)
        {
            // Uses localized text 1 on the next-day label, replacing the countdown text.
            m_nextDayButton.m_text.GetComponent<UILabel>().text = LanguageManager.GetInfoByID(1);
        }

    }

    /// <summary>
    /// 设置解锁标签lebal
    /// </summary>
    private void SetUnlockLabel()
    {
        if(m_unlockLabel != null)
        {
            // Uses localized text 2.
            m_unlockLabel.text = LanguageManager.GetInfoByID(2);
        }
    }

    /// <summary>
    /// 设置HAND标签lebal
    /// </summary>
    private void SetHANDLabel()
    {
        if(m_HANDLabel != null)
        {
            // Uses localized text 17.
            m_HANDLabel.text = LanguageManager.GetInfoByID(17);
        }
    }
    /// <summary>
    /// 语言改变处理
    /// </summary>
    /// <param name="languageType"></param>
    public void OnLanguageChange(LanguageType languageType)
    {
        // The languageType argument is not read here; each setter fetches its text from
        // LanguageManager.
        SetNextButtonLabel();
        SetUnlockLabel();
        SetHANDLabel();
    }
}
