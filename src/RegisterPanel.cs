/*
 * Runs the sign-up form. The button copies the username, password and forget text into the
 * RegisterRequest on the same object and sends it only if the name is short enough. When the
 * server reports success, the handler fills the login fields with the new credentials and saves
 * them. It parses API.userJson into API.user and uses that user to create starting role, level,
 * level-time and adventurer records. Then it swaps the visible buttons and panels so the user
 * lands on the login form.
 */
using UnityEngine.UI;
using Common.Model;

public class RegisterPanel : UnityEngine.MonoBehaviour
{
    public InputField usernameIF;
    public InputField passwordIF;
    public InputField forgetIF;
    public Text registerMessage;

    public InputField loginUsernameIF;
    public InputField loginPasswordIF;

    public LogoManager logoManager;
    public UnityEngine.GameObject btnVisitor;
    public UnityEngine.GameObject btnLogin;

    public RolePanel rolePanel;
    public LevelRequest levelRequest;
    public LevelTimeRequest levelTimeRequest;
    public AdventurerRequest adventurerRequest;

    public UnityEngine.GameObject loginPanel;

    RegisterRequest registerRequest;

    void Start ()
    {
        registerRequest = GetComponent<RegisterRequest>();
    }

    public void OnRegisterButton()
    {
        registerMessage.text = string.Empty;

        registerRequest.username = usernameIF.text;
        registerRequest.password = passwordIF.text;
        registerRequest.forget = forgetIF.text;

        // The length check runs after the request fields are filled: 13 characters passes, 14
        // shows the error and sends nothing.
        if (usernameIF.text.Length <= 13)
        {
            registerRequest.DefaultRequest();
        }
        else
        {
            registerMessage.text = "用户名超过13位，注册失败";
        }

    }

    /// <summary>
    /// Only Success and Failed are handled; any other return code leaves the message empty.
    /// </summary>
    public void OnRegisterResponse(Common.ReturnCode returnCode)
    {
        if (returnCode == Common.ReturnCode.Success)
        {
            API.rename = true;

            // Copying the credentials into the login form lets the user log in without typing them
            // again.
            loginUsernameIF.text = usernameIF.text;
            loginPasswordIF.text = passwordIF.text;

            logoManager.SaveJson(loginUsernameIF.text, loginPasswordIF.text);

            API.user = LitJson.JsonMapper.ToObject<Common.Model.User>(API.userJson);

            // The four starting records are all built from the same API.user parsed just above.
            rolePanel.AddRole(API.user);

            AddLevel(API.user);

            AddLevelTime(API.user);

            AddAdventurer(API.user);

            // Hides the visitor button, shows the login button and switches from this panel to the
            // login panel.
            btnVisitor.SetActive(false);
            btnLogin.SetActive(true);

            gameObject.SetActive(false);
            loginPanel.SetActive(true);

            registerMessage.text = "注册成功";
        }
        else if (returnCode == Common.ReturnCode.Failed)
        {
            registerMessage.text = "注册失败";
        }
    }

    /// <summary>
    /// A new account starts with Happy at 1 and the other three adventurers at 0.
    /// </summary>
    void AddAdventurer(Common.Model.User user)
    {
        Common.Model.Adventurer adventurer = new Common.Model.Adventurer();
        adventurer.User = user;
        adventurer.Happy = 1;
        adventurer.Taoyuan = 0;
        adventurer.ColdFront = 0;
        adventurer.YanFemale = 0;

        adventurerRequest.AddAdventurer(adventurer);
    }

    /// <summary>
    /// Creates a level record for the user with all ten fields, level1_1 through level1_10, set to
    /// 0.
    /// </summary>
    void AddLevel(Common.Model.User user)
    {
        Common.Model.Level level = new Common.Model.Level();
        level.User = user;
        level.level1_1 = 0;
        level.level1_2 = 0;
        level.level1_3 = 0;
        level.level1_4 = 0;
        level.level1_5 = 0;
        level.level1_6 = 0;
        level.level1_7 = 0;
        level.level1_8 = 0;
        level.level1_9 = 0;
        level.level1_10 = 0;

        levelRequest.AddLevel(level);
    }

    /// <summary>
    /// Creates a level-time record with six fields, level1_0 through level1_5, all set to 0, and
    /// copies the username into UserName.
    /// </summary>
    void AddLevelTime(Common.Model.User user)
    {
        Common.Model.LevelTime levelTime = new Common.Model.LevelTime();
        levelTime.User = user;
        levelTime.UserName = user.Username;
        levelTime.level1_0 = 0;
        levelTime.level1_1 = 0;
        levelTime.level1_2 = 0;
        levelTime.level1_3 = 0;
        levelTime.level1_4 = 0;
        levelTime.level1_5 = 0;

        levelTimeRequest.AddLevelTime(levelTime);
    }
}
