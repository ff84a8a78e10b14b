/// <summary>
/// Enums used as event payloads and mode switches: GameType travels on EventTypes.GAME, where LOAD
/// resets round data and OVER ends a round, while CameraType and CameraSizeType choose what
/// CameraController follows and its size, ENLARGE 8, OVER 12, START and NARROW 10.
/// </summary>
public enum GameType { LOAD, STARUP, OVER }

public enum PlayerType { LOAD, EMISSION, DEATH }

public enum OverType { CRASH_OVER, DELAY_OVER }

public enum CameraType { LOOKCANNON, LOOKPLAYER, SHAKE }

public enum CameraSizeType { START, ENLARGE, NARROW, OVER }

public enum CannonType { UNLOAD, LOAD, EMISSION }

public enum LanguageType
{
    ENGLISH,
    ITALIAN,
    SPANISH,
    ARABIC,
    PORTUGUESE,
    GERMAN,
    RUSSIAN,
    JAPANESE,
    KOREAN,
    FRENCH,
    CHINESE,
    TRADITIONALCHINESE,
}

/// <summary>
/// The analytics events the game sends.
/// </summary>
public enum GAEventType
{
    ALLBUREAUS,
    PLAYFINISH,
    SCORE,
    SINGLEBUREAUSCORE,
    ADVERTISEMENTLOADJSON_START,
    ADVERTISEMENTLOADJSON_END,
    ADVERTISEMENTLOADRES_START,
    ADVERTISEMENTLOADRES_END,
    ADVERTISEMENTCANSHOW,
}
