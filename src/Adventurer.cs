/// <summary>
/// Lists the four adventurer values, the same names RegisterPanel sets as counts on a new
/// adventurer record.
/// </summary>
public enum Adventurer
{
    Happy,
    Taoyuan,
    ColdFront,
    YanFemale
}
