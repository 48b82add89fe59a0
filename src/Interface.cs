/// <summary>
/// Lists the screens held in LogoManager.m_interface; a successful login sets it to Loading.
/// </summary>
public enum Interface
{
    Logo,
    Home,
    Loading
}
