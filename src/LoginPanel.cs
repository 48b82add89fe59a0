/*
 * Runs the login form. The button copies the typed username and password into the LoginRequest on
 * the same object and sends it, and OnLoginResponse handles the answer. On success it hides the
 * panel, sends requests for role, level, level-time and adventurer data, saves the credentials
 * through LogoManager, parses API.userJson into API.user and moves the screen to Loading. On any
 * other code it only shows the failure text.
 */
using UnityEngine.UI;

public class LoginPanel : UnityEngine.MonoBehaviour
{
    public InputField usernameIF;
    public InputField passwordIF;

    public Text loginMessage;

    public LogoManager logoManager;

    LoginRequest loginRequest;
    public RolePanel rolePanel;
    LevelRequest levelRequest;
    LevelTimeRequest levelTimeRequest;
    AdventurerRequest adventurerRequest;

    void Start ()
    {
        loginRequest = GetComponent<LoginRequest>();
        // All three request components are found on the object named EventManager, so that object
        // must exist when Start runs.
        levelRequest = UnityEngine.GameObject.Find("EventManager").GetComponent<LevelRequest>();
        levelTimeRequest = UnityEngine.GameObject.Find("EventManager").GetComponent<LevelTimeRequest>();
        adventurerRequest = UnityEngine.GameObject.Find("EventManager").GetComponent<AdventurerRequest>();
    }

    public void OnLoginButton()
    {
        // Clears the last result so an old message does not stay up while this request is pending.
        loginMessage.text = string.Empty;

        loginRequest.Username = usernameIF.text;
        loginRequest.Password = passwordIF.text;

        loginRequest.DefaultRequest();
    }

    public void OnLoginResponse(Common.ReturnCode returnCode)
    {
        if (returnCode == Common.ReturnCode.Success)
        {
            gameObject.SetActive(false);

            loginMessage.text = "登录成功";

            rolePanel.GetRole();

            levelRequest.GetLevel();

            levelTimeRequest.GetLevelTime();

            adventurerRequest.GetAdventurer();

            logoManager.SaveJson(loginRequest.Username, loginRequest.Password);

            API.user = LitJson.JsonMapper.ToObject<Common.Model.User>(API.userJson);

            logoManager.m_interface = Interface.Loading;
        }
        else
        {
            loginMessage.text = "登录失败";
        }
    }
}
