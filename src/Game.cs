public enum Game
{
    Meum,
    InGame,
    Fail,
    Win,
    Pause
}
