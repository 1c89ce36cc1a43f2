/// <summary>
/// Game lifecycle events passed to OnGameEvent handlers.
/// </summary>
public enum EGameEventType
{
    NOT_STARTED,
    START,
    PAUSE,
    CONTINUE,
    GAME_WIN,
    GAME_OVER
}
