/// <summary>
/// Lists the five game states: Meum, Game, Fail, Win and Pause.
/// </summary>
public enum Game
{
    Meum,
    Game,
    Fail,
    Win,
    Pause
}
