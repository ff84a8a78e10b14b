/*
 * Drives one play session as an event observer. Start dispatches a GAME event with LOAD, and
 * HandleEvent routes GAME events into SwitchGameType, which moves between LOAD, STARUP and OVER.
 * LOAD builds the map, camera, input and edge controllers and puts a role selector on the first
 * cannon. STARUP then builds the player from that selector, so LOAD must come first. OVER stops
 * the round and starts WaitOpenReport, which shows the report, tears the controllers down and
 * dispatches LOAD again, so rounds repeat. Other events go to the controller that owns them, some
 * of them behind a null check.
 */
using System.Collections;
using UnityEngine;


public class GameController : MonoBehaviour, EventObserver
{
    /// <summary>
    /// Last score multiple of five that was reported, so the same score is not sent twice; reset to
    /// 0 on each LOAD.
    /// </summary>
    int m_loadSendScore;

    MapController m_mapController;

    PlayerController m_playerController;

    CameraController m_cameraController;

    OpGameController m_opController;

    EdgeController m_edgeController;

    public GameType m_gameType;

    /// <summary>
    /// Role selector on the first cannon, set in LOAD and refreshed by UPDATE_MOVE; STARUP and the
    /// unlock events read it, so they expect LOAD to have run.
    /// </summary>
    public SelectRoleBehaviourScript selectScript;

    /// <summary>
    /// Times the gaps between cannon switches; it exists only from STARUP until OVER, so switches
    /// outside a round are not timed.
    /// </summary>
    TimeInterval m_timeInterval;

    public static GameController Builder()
    {
        // Unity calls Start on the new component, and Start kicks off loading.
        return new GameObject("GameController").AddComponent<GameController>();
    }


    public MapController GetMapController
    {
        get { return m_mapController; }
    }


    public PlayerController GetPlayerController
    {
        get { return m_playerController; }
    }

    public CameraController GetCameraController
    {
        get { return m_cameraController; }
    }

    public OpGameController GetOpController
    {
        get { return m_opController; }
    }

    public GameDataModule GetGameDataModule
    {
        get
        {
            // Looked up on every access rather than cached in a field.
            return Singleton<DataModuleManager>.GetSingleton().GetDataModule<GameDataModule>(DataNames.GAME);
        }
    }

    public EdgeController GetEdgeController
    {
        get { return m_edgeController; }
    }
    /// <summary>
    /// switch game type
    /// </summary>
    /// <param name="gameType"></param>
    public void SwitchGameType(GameType gameType)
    {
        m_gameType = gameType;
        switch (gameType)
        {
            case GameType.LOAD:
                m_loadSendScore = 0;
                WaitInstantiate();
                // WaitInstantiate creates the input controller with listening off, and it is
                // switched on only here, after the rest of setup.
                m_opController.m_opListen.IsListen = true;
                // Reuses a selector already on the first cannon or adds one, so repeated loads
                // keep a single component.
                selectScript = m_mapController.GetFirstCannon().gameObject.GetComponent<SelectRoleBehaviourScript>();
                if (selectScript == null)
                {
                    selectScript = m_mapController.GetFirstCannon().gameObject.AddComponent<SelectRoleBehaviourScript>();
                }
                break;
            case GameType.STARUP:
                m_timeInterval = new TimeInterval();
                selectScript.Clear();
                // The player starts on the cannon and role chosen in the selector during LOAD.
                m_playerController = PlayerController.Building(selectScript.GetFirstCannon(), selectScript.m_selectId);
                m_mapController.SetInduction(m_playerController.gameObject);
                // Counts every started round across sessions in PlayerPrefs under AllBureaus.
                int playTimes = PlayerPrefs.GetInt("AllBureaus", 0);
                playTimes++;
                PlayerPrefs.SetInt("AllBureaus", playTimes);
                UmengUtils.m_builder.SendMessageByID(GAEventType.ALLBUREAUS, playTimes.ToString());
                // After ten rounds an interstitial ad is requested every third round: 13 gives n =
                // 3 and 16 gives 6, while 14 gives 4 and is skipped.
                if (playTimes > 10)
                {
                    int n = playTimes - 10;
                    if (n % 3 == 0)
                    {
                        CMPAdmobManager.Instance.RequestInterstitialAd(CMPAdmobManager.Instance.AppId, false);
                    }
                }
                m_opController.m_opListen.IsListen = true;
                Singleton<ViewModuleManager>.GetSingleton().OpenView(ViewNames.PLAY_VIEW);
                AudioPlayer.Builder().PlaySound("Pack/Music/BGM");
                break;
            case GameType.OVER:
                // Dropping the interval stops cannon-switch timing for the rest of the round.
                m_timeInterval = null;
                UmengUtils.m_builder.SendMessageByID(GAEventType.PLAYFINISH);
                m_cameraController.m_isListen = false;
                // The death line stops with the round, so a player falling after a crash does not end it twice.
                m_mapController.m_deathLine.m_listen = false;
                // Broadcasts death, which the PLAYER case of HandleEvent passes to the player
                // controller if one exists.
                Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject((int)EventTypes.PLAYER, PlayerType.DEATH));
                AudioPlayer.Builder().StopSound();
                AudioPlayer.Builder().PlayAudio("Pack/Music/shibai", 0.1f);
                AudioPlayer.Builder().PlayAudio("Pack/Music/siwang", 2);
                // Report, teardown and reload continue in the coroutine, so the next LOAD comes
                // about three seconds later.
                StartCoroutine(WaitOpenReport());
                System.GC.Collect();
                break;
        }
    }
    /// <summary>
    /// deal with event
    /// </summary>
    /// <param name="eventObject"></param>
    public void HandleEvent(EventObject eventObject)
    {
        switch (eventObject.m_eventId)
        {
            case (int)EventTypes.PLAYER:
                // PLAYER events before STARUP or after teardown are ignored.
                if (m_playerController)
                {
                    PlayerType playerType = (PlayerType)eventObject.m_eventObject;
                    m_playerController.SwitchType(playerType);
                }
                break;
            case (int)EventTypes.SWITCH_CANNON:
                CannonBase cannonBase = (CannonBase)eventObject.m_eventObject;
                // Switching to the cannon already held does nothing, not even timing.
                if (cannonBase != m_playerController.GetCurrentCannonBase())
                {
                    // Still cannons are not timed, and timing runs only while IsSend is true. The
                    // first timed switch only sets a start. Each later one sends the span since
                    // the previous timed switch and restarts it, so switches at 2 s, 5 s and 9 s
                    // send 3 s and then 4 s.
                    if (!(cannonBase is CannonStill) && m_timeInterval != null && m_timeInterval.IsSend)
                    {
                        if (!m_timeInterval.IsHaveStartTime)
                        {
                            m_timeInterval.SetStartTime();
                            m_timeInterval.IsHaveStartTime = true;
                        }
                        else
                        {
                            m_timeInterval.SetEndTime();
                            m_timeInterval.SendTimeInterval();
                            m_timeInterval.SetStartTime();
                        }
                    }
                    m_playerController.SetCurrentCannonBase(cannonBase);
                    // The edge controller follows the newly held cannon.
                    m_edgeController.SetTarget(cannonBase.gameObject);
                }
                break;
            case (int)EventTypes.GAME:
                GameType gameType = (GameType)eventObject.m_eventObject;
                this.SwitchGameType(gameType);
                break;
            case (int)EventTypes.GAMEOVER:
                OverType overType = (OverType)eventObject.m_eventObject;
                GetPlayerController.CrashDeath(overType);
                break;
            case (int)EventTypes.SCORE:
                // Only multiples of five are reported, once each: 10 is sent, but a second event
                // at 10 and events at 11 to 14 are not.
                int score = (int)GetGameDataModule.AllCount;
                if (score % 5 == 0 && score != m_loadSendScore)
                {
                    UmengUtils.m_builder.SendMessageByID(GAEventType.SCORE, score.ToString());
                    m_loadSendScore = score;
                }
                break;
            case (int)EventTypes.CONTROL_OP:
                if (GetOpController != null)
                {
                    // The payload is the bool that turns input listening on or off.
                    GetOpController.m_opListen.IsListen = (bool)eventObject.m_eventObject;
                }
                break;
            case (int)EventTypes.BOMB:
                if (m_playerController != null)
                {
                    float time = (float)eventObject.m_eventObject;
                    m_playerController.OnBomb(time);
                }
                break;
            case (int)EventTypes.CAMERA_TYPE:
                if (m_cameraController != null)
                {
                    m_cameraController.SwitchCameraType((CameraType)eventObject.m_eventObject);
                }
                break;
            case (int)EventTypes.CAMERA_SIZE_TYPE:
                if (m_cameraController != null)
                {
                    m_cameraController.SwitchCameraSizeType((CameraSizeType)eventObject.m_eventObject);
                }
                break;
            case (int)EventTypes.UPDATE_MOVE:
                // Makes sure the first cannon has a selector before passing it the move amount.
                if (m_mapController != null && m_mapController.GetFirstCannon() != null)
                {
                    selectScript = m_mapController.GetFirstCannon().gameObject.GetComponent<SelectRoleBehaviourScript>();
                    if (selectScript == null )
                    {
                        selectScript = m_mapController.GetFirstCannon().gameObject.AddComponent<SelectRoleBehaviourScript>();
                    }
                    selectScript.UpdateMove((float)eventObject.m_eventObject);
                    
                }
                break;
            case (int)EventTypes.UPDATE_UNLOCKED:
                // The role is unlocked in the data module first, then the selector is updated with
                // the same id.
                GetGameDataModule.ResolveRole((int)eventObject.m_eventObject);
                selectScript.UpdateUnLock((int)eventObject.m_eventObject);
                break;
            case (int)EventTypes.NEXT_DAY_UNLOCK_ROLE:
                selectScript.CreateNextDayUnlockRole();
                break;
            case (int)EventTypes.UNLOCKED_POS:
                selectScript.MatchNextUnlockedPosition();
                break;
            case (int)EventTypes.GIFT_OPEN_ROLE:
                selectScript.OpenGiftRefreshRoleState();
                break;
            default:
                break;
        }
    }
    
    void Start()
    {
        // The first round starts by routing LOAD through the event system rather than calling
        // SwitchGameType directly.
        Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject((int)EventTypes.GAME, GameType.LOAD));
    }
    /// <summary>
    /// wait gameobject to instantiate
    /// </summary>
    void WaitInstantiate()
    {
        // The map must exist before SwitchGameType looks up its first cannon, so it is built
        // first.
        m_mapController = MapController.Builder();
        m_mapController.LoadInstantiateMap();
        m_cameraController = CameraController.Builder(Camera.main);
        m_opController = new OpGameController();
        m_opController.m_opListen.IsListen = false;
        m_edgeController = EdgeController.Builder();
        // Announces a character switch, with no payload, once the scene objects exist.
        Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject((int)EventTypes.SWITCH_CHARACTER, null));
    }

    /// <summary>
    /// Timeline after OVER: at 0.8 s the play view closes and the camera switches to its over size;
    /// at 2.8 s the report opens; at 2.9 s the game-over count updates and the controllers are
    /// destroyed; at 3.0 s effects close and LOAD starts the next round.
    /// </summary>
    IEnumerator WaitOpenReport()
    {
        yield return new WaitForSeconds(0.8f);
        Singleton<ViewModuleManager>.GetSingleton().CloseView(ViewNames.PLAY_VIEW);
        Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject((int)EventTypes.CAMERA_SIZE_TYPE, CameraSizeType.OVER));
        yield return new WaitForSeconds(2);
        Singleton<ViewModuleManager>.GetSingleton().OpenView(ViewNames.REPORT_VIEW);
        yield return new WaitForSeconds(0.1f);
        GetGameDataModule.UpdateGameOverTimes();
        DestroyController();
        yield return new WaitForSeconds(0.1f);
        EffectController.Builder().CloseAllEffect();
        Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject((int)EventTypes.GAME, GameType.LOAD));
    }
    /// <summary>
    /// game destroy
    /// </summary>
    public void DestroyLocal()
    {
        // Unlike DestroyController, this also removes this object, and with it any running
        // coroutine, so this controller loads no further round.
        DestroyController();
        Destroy(gameObject);
    }
    /// <summary>
    /// Unity objects are tested with their implicit bool, so ones already destroyed are skipped.
    /// Only the input controller, a plain object, is set to null here; the other fields keep their
    /// references until LOAD rebuilds them.
    /// </summary>
    void DestroyController()
    {
        if (m_playerController)
        {
            m_playerController.DestroyLocal();
        }
        if (m_mapController)
        {
            m_mapController.DestroyLocal();
        }
        if (m_opController != null)
        {
            m_opController.m_opListen.DestroyLocal();
            m_opController = null;
        }
        if (m_cameraController)
        {
            m_cameraController.DestroyLocal();
        }
        if (m_edgeController)
        {
            m_edgeController.DestroyLocal();
        }
    }

}
