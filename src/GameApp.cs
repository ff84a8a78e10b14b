/// <summary>
/// Holds the game's states by name.
/// </summary>
public class GameApp : RegisterAble<string, GameState>
{
    public T GetState<T>(string name) where T : GameState
    {
        return GetByKey(name) as T;
    }

    public void EnterState(GameState gameState)
    {
        Register(gameState.GetName(), gameState);
        gameState.OnEnter();
    }
}

public class StateNames
{
    public const string GAME = "GameState";
}
