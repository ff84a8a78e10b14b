/// <summary>
/// Links an input listener to the game's event system. The constructor creates an OpEventListen
/// through ExtensionOP, enables it and hooks three callbacks. A press dispatches PLAYER with
/// PlayerType.EMISSION, and each release dispatches UPDATE_MOVE with the world x drag distance. A
/// click dispatches HANDLE_NEXT_DATE_DIRECT_PLAY only while the game start view is open and the
/// game controller's selectScript reports CanPlay.
/// </summary>
public class OpGameController {

    public OpEventListen m_opListen;
    public string log = string.Empty;

	public OpGameController()
	{
        m_opListen = ExtensionOP.CreateOPEventListen();
        m_opListen.IsListen = true;
        m_opListen.m_onClick = onclick;
        m_opListen.m_onClickStart = OnClickStart;
        m_opListen.m_onDragMove = OnDragMove;
	}

    public void OnClickStart(UnityEngine.Vector3 point)
    {
        Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject((int)EventTypes.PLAYER, PlayerType.EMISSION));
    }

    public void OnDragMove(float deltaX) {
         Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject((int)EventTypes.UPDATE_MOVE, deltaX));
    }

    /// <summary>
    /// view的点击事件
    /// </summary>
    public void onclick(UnityEngine.Vector3 point)
    {
        GameController gameController = Singleton<GameApp>.GetSingleton().GetState<GameState>(StateNames.GAME).GetGameController;
        if (Singleton<ViewModuleManager>.GetSingleton().IsOpened(ViewNames.GAME_START_VIEW) && gameController != null && gameController.selectScript != null && gameController.selectScript.CanPlay())
        {
            Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject((int)EventType.HANDLE_NEXT_DATE_DIRECT_PLAY, null));
        }
    }

}
