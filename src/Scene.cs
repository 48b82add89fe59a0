/// <summary>
/// Lists fourteen scene values: One, Logo, Home, Game and Game_P_1 through Game_P_10.
/// </summary>
public enum Scene
{
    One,
    Logo,
    Home,
    Game,
    Game_P_1,
    Game_P_2,
    Game_P_3,
    Game_P_4,
    Game_P_5,
    Game_P_6,
    Game_P_7,
    Game_P_8,
    Game_P_9,
    Game_P_10
}
