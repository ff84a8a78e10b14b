/// <summary>
/// The play state: builds the GameController, subscribes it to every id it handles and opens the start view.
/// </summary>
public class GameState
{
    private GameController m_gameController;

    public GameController GetGameController
    {
        get { return m_gameController; }
    }

    public string GetName()
    {
        return StateNames.GAME;
    }

    public void OnEnter()
    {
        m_gameController = GameController.Builder();
        EventSystem eventSystem = EventSystem.GetSingleton();
        int[] eventIds =
        {
            (int)EventTypes.GAME, (int)EventTypes.GAMEOVER, (int)EventTypes.PLAYER, (int)EventTypes.SWITCH_CANNON,
            (int)EventTypes.SCORE, (int)EventTypes.CONTROL_OP, (int)EventTypes.BOMB, (int)EventTypes.CAMERA_TYPE,
            (int)EventTypes.CAMERA_SIZE_TYPE, (int)EventTypes.UPDATE_MOVE, (int)EventTypes.UPDATE_UNLOCKED,
            (int)EventTypes.NEXT_DAY_UNLOCK_ROLE, (int)EventTypes.GIFT_OPEN_ROLE, (int)EventTypes.UNLOCKED_POS,
        };
        foreach (int eventId in eventIds)
        {
            eventSystem.SubscribeEvent(eventId, m_gameController);
        }
        ViewModuleManager.GetSingleton().OpenView(ViewNames.GAME_START_VIEW);
    }
}
