/// <summary>
/// One number can stand under several names.
/// </summary>
public enum EventTypes
{
    /// <summary>
    /// The payload is a GameType; GameDataModule resets round data on LOAD, and EdgeController
    /// sends OVER.
    /// </summary>
    GAME = 1,
    GAMEOVER = 2,
    PLAYER = 3,
    SWITCH_CANNON = 4,
    /// <summary>
    /// Sent with a null payload by GameDataModule whenever the whole-number score changes.
    /// </summary>
    SCORE = 5,
    SWITCH_CHARACTER = 6,
    /// <summary>
    /// CameraController sends this with true on each switch to LOOKCANNON.
    /// </summary>
    CONTROL_OP = 10,
    BOMB = 11,
    CAMERA_TYPE = 12,
    CAMERA_SIZE_TYPE = 13,
    UPDATE_MOVE = 14,
    UPDATE_UNLOCKED = 15,
    NEXT_DAY_UNLOCK_ROLE = 19,
    GIFT_OPEN_ROLE = 20,
    UNLOCKED_POS = 22,
}

public enum EventID
{
    GAME_OVER = 1,
    OVER_TYPE = 2,
    SWITCH_GAME_BACKGROUND = 7,
    /// <summary>
    /// The int payload replaces the round's gold count rather than adding to it.
    /// </summary>
    ADD_GOLD = 8,
    INSTANTIATE_WAFTING_SCORE = 9,
    CAMERA_CONTROLLER = 12,
    ENLARGE = 13,
    /// <summary>
    /// The int payload is the new star total, stored as StarCount.
    /// </summary>
    ADD_STAR = 21,
}

public class EventId
{
    public const int Score_CHANGE = 5;
    public const int WAFTINGSCORE = 9;
    public const int STAR = 21;
}

public enum EventType
{
    CHANGE_GAME_STATE = 1,
    GAME_READY = 3,
    ROLE_LOCK_ADD_ROLE_CHOOSED = 15,
    HOME_HANDLE_ROLE_LOCK_UNLOCKED = 16,
    HOME_HANDLE_ROLE_LOCK_CAN_UNLOCK = 17,
    HOME_HANDLE_ROLE_LOCK_LOCKED = 18,
    HANDLE_STAR_CHANGE = 21,
    AFTER_BACK_TO_HOME_PROCESSOR = 22,
    HANDLE_NEXT_DATE_DIRECT_PLAY = 23,
    HANDLE_LANGUAGE_CHANGE = 24,
}
