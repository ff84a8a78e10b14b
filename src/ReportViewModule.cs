/*
 * Runs the end-of-round report screen. OnCreate instantiates the ScoreUI prefab, caches its named
 * child nodes and wires the click handlers, so it must run before OnOpen. OnOpen shows the round
 * score, saves and shows the best score, may show an interstitial ad, and then picks one gift-area
 * button state. SwitchButtonType is the state machine for those buttons: UNPACKAGE polls the
 * countdown every half second through Wait and moves to PACKAGE when it runs out, and a PACKAGE
 * click plays a scale tween and then moves to ADDSTAR, which grants stars and advances the package
 * ID. Labels are refreshed on open and on language-change events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LocalModels;
using UnityEngine;

/// <summary>
/// 游戏小报告界面.
/// </summary>
public class ReportViewModule : ViewModule, ILanguage
{

    /// <summary>
    /// Root of the instantiated prefab; HandleEvent checks it for null so that events arriving
    /// before OnCreate are ignored.
    /// </summary>
    [SerializeField]
    private UnityEngine.GameObject m_gameobject;


    // UI
    private Dictionary<string, UnityEngine.GameObject> m_gameobjectDic;
    /// <summary>
    /// Holds one entry per gift state, filled with Add in OnCreate, so OnCreate can run only once
    /// per instance. ButtonType.NULL never has an entry.
    /// </summary>
    private Dictionary<ButtonType, Button> m_buttons = new Dictionary<ButtonType, Button>();
    public UnityEngine.GameObject Score;
    private UnityEngine.GameObject newbest;
    public UILabel ScoreNumber;
    private UILabel BestNumber;
    private UISprite Restart;
    private UnityEngine.GameObject m_effectStarUI;
    private UILabel m_bestLabel;
    private UILabel m_shareButtonLabel;
    private UnityEngine.GameObject Effect_lihua;  // 得分最高新纪录时的粒子效果

    /// <summary>
    /// Groups the nodes of one gift button; SwitchButtonType shows, hides and tweens m_button,
    /// while m_text receives the countdown, star count or localized caption.
    /// </summary>
    private class Button
    {
        public UnityEngine.GameObject m_button;             // 父按钮包含中心按钮，精灵，文本
        public UnityEngine.GameObject m_center;             // 中间的按钮
        public UnityEngine.GameObject m_sprite;             // 流动的精灵
        public UnityEngine.GameObject m_text;               // 流动的文本
    }

    /// <summary>
    /// The states SwitchButtonType accepts; NULL hides every gift button and centres the Restart
    /// button.
    /// </summary>
    private enum ButtonType
    {
        PACKAGE,                // 礼包
        ADDSTAR,                // 领取星星
        UNPACKAGE,              // 礼包倒计时
        UNLOCK,                 // 解锁
        NULL,
    }

    /// <summary>
    /// Looks up the game data module through the singleton manager on every call, with no caching,
    /// so each use sees the current module.
    /// </summary>
    public GameDataModule GetGameDataModule()
    {
        return Singleton<DataModuleManager>.GetSingleton().GetDataModule<GameDataModule>(DataNames.GAME);
    }

    private void SetData()
    {
        // The int cast drops any fractional part of AllCount before it is shown.
        ScoreNumber.text = (int)GetGameDataModule().AllCount + "";

        // 25.单局得分
        UmengUtils.m_builder.SendMessageByID(GAEventType.SINGLEBUREAUSCORE, GetGameDataModule().AllCount.ToString());

        //插屏广告
        int playTimes = PlayerPrefs.GetInt("AllBureaus", 0);
        // Interstitial rule: after more than 10 rounds, show an ad on every third round. For
        // example, 13 gives count 3 (ad), 14 gives 4 (none), and 16 gives 6 (ad); 10 or fewer
        // rounds never show one.
        if (playTimes > 10)
        {
            int count = playTimes - 10;
            if (count % 3 == 0)
            {
                CMPAdmobManager.Instance.ShowInterstitialAd();
            }
        }

        // The true branch is the new-best case; it shows the newbest node in place of the normal
        // score caption and starts the fireworks particles.
        if (GetGameDataModule().SaveHistoryScore())
        {
            AudioPlayer.Builder().PlayAudio("Pack/Music/NewBestWave", 1f);
            // The second sound is delayed 0.3 s by playAudio so that it follows the first one.
            CoroutineManager.CreateCoroutine(CoroutineManagerType.AUDIO, playAudio());
            newbest.SetActive(true);
            Score.SetActive(false);
            // 开启粒子效果
            ParticleSystemTool.Play(Effect_lihua);
        }
        else
        {
            newbest.SetActive(false);
            Score.SetActive(true);
            // 关闭粒子效果
            Effect_lihua.SetActive(false);
        }
        // Read after SaveHistoryScore, so a new record is already reflected in the best label.
        BestNumber.text = GetGameDataModule().HistoryScore().ToString();
    }

    private IEnumerator playAudio()
    {
        yield return new WaitForSeconds(0.3f);
        AudioPlayer.Builder().PlayAudio("Pack/Music/Newbestgaizhang", 1f);
    }

    /// <summary>
    /// Every dictionary lookup throws KeyNotFoundException if the prefab lacks a node with that
    /// exact name.
    /// </summary>
    public UnityEngine.GameObject OnCreate()
    {
        // 创建UIC
        m_gameobject = UnityEngine.Object.Instantiate(ResourcesManager.Load<UnityEngine.GameObject>("Prefab/UI/ScoreUI"));

        // 获取整个UI上所有的节点
        m_gameobjectDic = ViewTools.collectAllGameObjects(m_gameobject);
        Score = m_gameobjectDic["Score"];
        newbest = m_gameobjectDic["newbest"];
        ScoreNumber = m_gameobjectDic["ScoreNumber"].GetComponent<UILabel>();
        BestNumber = m_gameobjectDic["BestNumber"].GetComponent<UILabel>();
        Restart = m_gameobjectDic["Restart"].GetComponent<UISprite>();
        m_effectStarUI = m_gameobjectDic["Effect_star_ui"];
        m_bestLabel = m_gameobjectDic["Best"].GetComponent<UILabel>();
        m_shareButtonLabel = m_gameobjectDic["ShareButtonLabel"].GetComponent<UILabel>();
        Effect_lihua = m_gameobjectDic["Effect_lihua"];
        m_buttons.Add(ButtonType.PACKAGE, new Button
        {
            m_button = m_gameobjectDic["Package"],
            m_center = m_gameobjectDic["PackageCenter"],
            m_sprite = m_gameobjectDic["PackageSprite"],
            m_text = m_gameobjectDic["PackageLabel"]
        });
        m_buttons.Add(ButtonType.ADDSTAR, new Button
        {
            m_button = m_gameobjectDic["AddStar"],
            m_center = m_gameobjectDic["AddStarCenter"],
            m_sprite = m_gameobjectDic["AddStarSprite"],
            m_text = m_gameobjectDic["AddStarLabel"]
        });
        m_buttons.Add(ButtonType.UNPACKAGE, new Button
        {
            m_button = m_gameobjectDic["UnPackage"],
            m_center = m_gameobjectDic["UnPackageCenter"],
            m_sprite = m_gameobjectDic["UnPackageSprite"],
            m_text = m_gameobjectDic["UnPackageLabel"]
        });
        m_buttons.Add(ButtonType.UNLOCK, new Button
        {
            m_button = m_gameobjectDic["Unlock"],
            m_center = m_gameobjectDic["UnlockCenter"],
            m_sprite = m_gameobjectDic["UnlockSprite"],
            m_text = m_gameobjectDic["UnlockLabel"]
        });

        // Only Restart, Package, Unlock and ShareButton get click handlers; the AddStar and
        // UnPackage buttons are not clickable from here.
        UIEventListener.Get(Restart.gameObject).onClick = onClickRestart;
        UIEventListener.Get(m_gameobjectDic["Package"]).onClick = OnClickPackage;
        UIEventListener.Get(m_gameobjectDic["Unlock"]).onClick = OnClickUnLock;
        UIEventListener.Get(m_gameobjectDic["ShareButton"]).onClick = OnClickShare;

        return m_gameobject;
    }

    /// <summary>
    /// 界面开启事件.
    /// </summary>
    public void OnOpen()
    {
        // SetData runs before the counter increments, and the increment comes before the gift
        // check below, so the current round counts toward TimeGiftRound.
        SetData();
        GetGameDataModule().BoardCount++;

        // May open the TOSCORE view on top of this report.
        if (GetGameDataModule().IsOpenToScoreViewModule())
        {
            Singleton<ViewModuleManager>.GetSingleton().OpenView(ViewNames.TOSCORE);
        }
        // 界面出现时UI动画
        var tweens = m_gameobject.GetComponentsInChildren<UITweener>();
        // Resets every child tween to its start so the entry animation replays on each open and
        // not just the first.
        foreach (var tween in tweens)
        {
            tween.ResetToBeginning();
            tween.PlayForward();
        }
        // The star effect stays hidden until an ADDSTAR switch replays it.
        m_effectStarUI.SetActive(false);

        // The gift area appears only once the board count reaches TimeGiftRound of config element
        // 1 and the package sequence is unfinished. With TimeGiftRound 3, the first two opens fall
        // to the NULL branch and the third enters here.
        if (GetGameDataModule().BoardCount >= Singleton<LocalModelManager>.GetSingleton().GetTimegift_configModelInstance().GetElementById(1).TimeGiftRound && !GetGameDataModule().IsFinishPackage())
        {
            // The flag makes GetLastLoginTime run only on the first qualifying open; the else
            // branch clears it again.
            if (!GetGameDataModule().IsOpenTimePackage)
            {
                GetGameDataModule().GetLastLoginTime();
                GetGameDataModule().IsOpenTimePackage = true;
            }

            // An unlocked state takes precedence over the package availability check.
            bool isHaveUnlocked = GetGameDataModule().IsHaveUnlocked();

            // 是否已经点击了解锁按钮
            if (!isHaveUnlocked)
            {
                bool isCanPackage = Singleton<DataModuleManager>.GetSingleton().GetDataModule<GameDataModule>(DataNames.GAME).IsCanPackage();
                if (isCanPackage)
                {
                    SwitchButtonType(ButtonType.PACKAGE);
                }
                else
                {
                    SwitchButtonType(ButtonType.UNPACKAGE);
                }
            }
            else
            {
                SwitchButtonType(ButtonType.UNLOCK);
            }
        }
        else
        {
            SwitchButtonType(ButtonType.NULL);
            // Clearing the flag makes the next qualifying open call GetLastLoginTime again.
            GetGameDataModule().IsOpenTimePackage = false;
        }

        // 语言
        OnLanguageChange(Singleton<DataModuleManager>.GetSingleton().GetDataModule<LanguageDataModule>(DataNames.LANGUAGE).CurrentLanguage);
    }

    public void OnClose()
    {
    }

    public string GetName()
    {
        return ViewNames.REPORT_VIEW;
    }
    #region 事件
    public void SubscribeEvents(EventSystem eventSystem)
    {
        eventSystem.SubscribeEvent((int)EventType.HANDLE_LANGUAGE_CHANGE, this);
    }

    /// <summary>
    /// Dispatches events subscribed in SubscribeEvents; only the language change is handled.
    /// </summary>
    public void HandleEvent(EventObject eventObject)
    {
        if (m_gameobject == null)
        {
            return;
        }
        switch (eventObject.m_eventId)
        {
            case (int)EventType.HANDLE_LANGUAGE_CHANGE:
                // The payload must be a LanguageType, or the cast throws InvalidCastException.
                LanguageType _languageType = (LanguageType)(eventObject.m_eventObject);
                OnLanguageChange(_languageType);
                break;
            default:
                break;
        }
    }
    #endregion

    /// <summary>
    /// 转换按钮类型
    /// </summary>
    private void SwitchButtonType(ButtonType buttonType)
    {
        // Every visible state moves Restart to x = 130 to make room for the gift button, and NULL
        // moves it back to x = 0; y and z are kept.
        switch (buttonType)
        {
            case ButtonType.PACKAGE:
                Restart.transform.localPosition = new Vector3(130, Restart.transform.localPosition.y, Restart.transform.localPosition.z);
                ActiveButton(ButtonType.PACKAGE);    // 只激活礼包按钮
                // The scale and colour tweens are reset and disabled so that only the alpha
                // fade-in plays now.
                var _packageScale = m_buttons[ButtonType.PACKAGE].m_button.GetComponent<TweenScale>();       // 缩放
                _packageScale.ResetToBeginning();
                _packageScale.enabled = false;
                var _packageColor = m_buttons[ButtonType.PACKAGE].m_button.GetComponent<TweenColor>();       // 颜色
                _packageColor.ResetToBeginning();
                _packageColor.enabled = false;
                var _packageAlpha = m_buttons[ButtonType.PACKAGE].m_button.GetComponent<TweenAlpha>();       // 透明度
                _packageAlpha.ResetToBeginning();
                _packageAlpha.PlayForward();
                // The colour tween starts only after the fade-in finishes; the scale tween is left
                // for OnClickPackage.
                _packageAlpha.SetOnFinished(() => {
                    _packageColor.PlayForward();
                });
                break;
            case ButtonType.ADDSTAR:
                Restart.transform.localPosition = new Vector3(130, Restart.transform.localPosition.y, Restart.transform.localPosition.z);
                ActiveButton(ButtonType.ADDSTAR);    // 只激活添加星星按钮
                var _addStarScale = m_buttons[ButtonType.ADDSTAR].m_button.GetComponent<TweenScale>();         // 缩放
                _addStarScale.ResetToBeginning();
                _addStarScale.PlayForward();
                // Calls SetLastLoginTime on the game data module each time the screen enters the
                // star-granting state.
                Singleton<DataModuleManager>.GetSingleton().GetDataModule<GameDataModule>(DataNames.GAME).SetLastLoginTime();

                // 有礼包时领取增加的星星
                var starCount = Singleton<LocalModelManager>.GetSingleton().GetTimegift_TimeModelInstance().GetElementById(GetGameDataModule().CurrentPackageID).NeedStar;
                // The star amount is read for the current package ID before that ID advances. For
                // example, with ID 2 and NeedStar 50 the label shows "+50" and the ID becomes 3.
                m_buttons[ButtonType.ADDSTAR].m_text.GetComponent<UILabel>().text = "+" + starCount;
                GetGameDataModule().CurrentPackageID++;

                // 增加相应数量的星星
                Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject((int)EventID.ADD_STAR, GetGameDataModule().StarCount + starCount));
                // The ADD_STAR event above carries the new total (StarCount plus the reward), not
                // the increment.
                Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject((int)EventTypes.GIFT_OPEN_ROLE, null));

                // Replays the star particles hidden in OnOpen.
                ParticleSystemTool.Play(m_effectStarUI);

                break;
            case ButtonType.UNPACKAGE:
                Restart.transform.localPosition = new Vector3(130, Restart.transform.localPosition.y, Restart.transform.localPosition.z);
                ActiveButton(ButtonType.UNPACKAGE);  // 只激活不处于礼包状态
                // Fills the label at once, so the countdown is visible before the first 0.5 s
                // poll.
                RestUnpackageText();

                // Starts the polling loop in Wait that refreshes the countdown until the package
                // opens.
                CoroutineManager.CreateCoroutine(CoroutineManagerType.RESET_BUTTON, Wait());
                
                var _unpackageAlpha = m_buttons[ButtonType.UNPACKAGE].m_button.GetComponent<TweenAlpha>();       // 透明度
                _unpackageAlpha.ResetToBeginning();
                _unpackageAlpha.PlayForward();
                break;
            case ButtonType.UNLOCK:
                Restart.transform.localPosition = new Vector3(130, Restart.transform.localPosition.y, Restart.transform.localPosition.z);
                ActiveButton(ButtonType.UNLOCK);    // 只激活解锁按钮
                var _unlockColor = m_buttons[ButtonType.UNLOCK].m_button.GetComponent<TweenColor>();         // 颜色
                _unlockColor.ResetToBeginning();
                _unlockColor.enabled = false;
                var _unlockAlpha = m_buttons[ButtonType.UNLOCK].m_button.GetComponent<TweenAlpha>();    // 透明度
                _unlockAlpha.ResetToBeginning();
                _unlockAlpha.PlayForward();
                _unlockAlpha.SetOnFinished(() => {
                    _unlockColor.PlayForward();
                });
                break;
            case ButtonType.NULL:
                ActiveButtons(false);
                Restart.transform.localPosition = new Vector3(0, Restart.transform.localPosition.y, Restart.transform.localPosition.z);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Each run waits 0.5 s, refreshes the label and then either switches to PACKAGE or schedules a
    /// fresh Wait, so the loop continues until the span reaches zero.
    /// </summary>
    private IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.5f);
        System.TimeSpan _timespan = RestUnpackageText();
        // A negative span means the timer has already expired and is treated the same as exactly
        // zero.
        if (_timespan <= TimeSpan.Zero)
        {
            Debug.Log("可以开包了！！！");
            SwitchButtonType(ButtonType.PACKAGE);
        }
        else
        {
            CoroutineManager.CreateCoroutine(CoroutineManagerType.RESET_BUTTON, Wait());
        }
    }

    private TimeSpan RestUnpackageText()
    {
        TimeSpan _timespan = Singleton<DataModuleManager>.GetSingleton().GetDataModule<GameDataModule>(DataNames.GAME).GetPackageTimeSpan();
        // Only hours, minutes and seconds are shown, so a span of 1 day, 2 h, 3 min and 4 s
        // displays as "02:03:04".
        m_buttons[ButtonType.UNPACKAGE].m_text.GetComponent<UILabel>().text = _timespan.Hours.ToString("00") + ":" +
                                                                            _timespan.Minutes.ToString("00") + ":" +
                                                                            _timespan.Seconds.ToString("00");
        return _timespan;
    }

    /// <summary>
    /// 激活按钮
    /// </summary>
    /// <param name="active">If set to <c>true</c> active.</param>
    private void ActiveButtons(bool active)
    {
        // Used only by the NULL state, with false, to hide every gift button.
        foreach (var _item in m_buttons)
        {
            _item.Value.m_button.SetActive(active);
        }
    }

    /// <summary>
    /// 激活指定按钮，其余关闭
    /// </summary>
    /// <param name="buttonType">Button type.</param>
    private void ActiveButton(ButtonType buttonType)
    {
        // Leaves exactly one gift button active, because each dictionary entry is either the
        // requested one or is switched off.
        foreach (var _item in m_buttons)
        {
            if (_item.Key == buttonType)
            {
                _item.Value.m_button.SetActive(true);
            }
            else
            {
                _item.Value.m_button.SetActive(false);
            }
        }
    }

    // 1.点击开启礼包
    public void OnClickPackage(UnityEngine.GameObject gameobject)
    {
        // Each click restarts the scale tween, and its finish callback switches to ADDSTAR, which
        // grants the stars.
        var _tweenScale = m_buttons[ButtonType.PACKAGE].m_button.GetComponent<TweenScale>();
        _tweenScale.ResetToBeginning();
        _tweenScale.PlayForward();
        _tweenScale.SetOnFinished(() =>
        {
            SwitchButtonType(ButtonType.ADDSTAR);
        });
        AudioPlayer.Builder().PlayAudio("Pack/Music/Button", 1f);
        AudioPlayer.Builder().PlayAudio("Pack/Music/libaoshousuo", 1f);
    }

    // 2.点击解锁
    public void OnClickUnLock(UnityEngine.GameObject gameobject)
    {
        // 发送事件通知状态栏隐藏状态（UI消失）
        Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject((int)EventType.AFTER_BACK_TO_HOME_PROCESSOR, null));
        // 隐藏当前界面
        Singleton<ViewModuleManager>.GetSingleton().CloseView(ViewNames.REPORT_VIEW);
        // Unlock closes the report and opens the start view without hiding its logo or changing
        // the camera size, unlike the Restart path.
        Singleton<ViewModuleManager>.GetSingleton().OpenView(ViewNames.GAME_START_VIEW); // 打开游戏开始小界面
        UnityEngine.Debug.Log("OnClickUnLock");
        AudioPlayer.Builder().PlayAudio("Pack/Music/Button", 1f);
    }

    // 9.重新开始（隐藏此界面，进入重开一局）
    public void onClickRestart(UnityEngine.GameObject gameobject)
    {
        Singleton<ViewModuleManager>.GetSingleton().CloseView(ViewNames.REPORT_VIEW);
        Singleton<ViewModuleManager>.GetSingleton().OpenView(ViewNames.GAME_START_VIEW); // 打开游戏开始小界面
        // Restart hides the start view's logo and then asks for the START camera size.
        Singleton<ViewModuleManager>.GetSingleton().GetViewModule<GameStartViewModule>(ViewNames.GAME_START_VIEW).SetActiveLogo(false);
        Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject((int)EventTypes.CAMERA_SIZE_TYPE, CameraSizeType.START));

        AudioPlayer.Builder().PlayAudio("Pack/Music/Button", 1f);
    }

    // 点击分享
    public void OnClickShare(UnityEngine.GameObject obj)
    {
        AudioPlayer.Builder().PlayAudio("Pack/Music/Button", 1f);
        // Opens the share view without closing the report.
        Singleton<ViewModuleManager>.GetSingleton().OpenView(ViewNames.SHARE);
    }

    /// <summary>
    /// 设置语言
    /// </summary>
    private void SetNewbestLabel()
    {
        // These three setters skip a missing node, but the unlock, package and share setters below
        // have no guard and rely on OnCreate having run.
        if (newbest != null)
        {
            // The numeric IDs select entries in the LanguageManager text table.
            newbest.GetComponent<UILabel>().text = LanguageManager.GetInfoByID(5);
        }
    }

    private void SetBestLabel()
    {
        if (m_bestLabel != null)
        {
            m_bestLabel.text = LanguageManager.GetInfoByID(6);
        }
    }

    private void SetScoreLabel()
    {
        if (Score != null)
        {
            Score.GetComponent<UILabel>().text = LanguageManager.GetInfoByID(7);
        }
    }

    private void SetUnlockLabel()
    {
        // Throws KeyNotFoundException if called before OnCreate has added the UNLOCK entry.
        m_buttons[ButtonType.UNLOCK].m_text.GetComponent<UILabel>().text = LanguageManager.GetInfoByID(8);
    }

    private void SetPackageLabel()
    {
        m_buttons[ButtonType.PACKAGE].m_text.GetComponent<UILabel>().text = LanguageManager.GetInfoByID(9);
    }
    private void SetShareButtonLabel()
    {
        m_shareButtonLabel.text = LanguageManager.GetInfoByID(23);
    }
    /// <summary>
    /// Called from OnOpen and from HandleEvent; the HandleEvent null check on m_gameobject keeps it
    /// from running before OnCreate.
    /// </summary>
    public void OnLanguageChange(LanguageType languageType)
    {
        SetNewbestLabel();
        SetBestLabel();
        SetScoreLabel();
        SetUnlockLabel();
        SetPackageLabel();
        SetShareButtonLabel();
    }
}
