/*
 * Runs the opening screen: a logo fade, a home view with login options, and a loading view that
 * counts to 100 before loading the Home scene. Start chooses which buttons to show by whether
 * saved credentials exist in user.json, and prepares login parameters from them. Update advances
 * the screen state in m_interface, sends the login request once OnButton sets isLogin, and polls
 * the shared API operation and return codes. On success it loads or creates the player's role,
 * level, level time and adventurer records, and once the toggle is on and isGet is set it moves to
 * Loading.
 */
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using Common;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using LitJson;

public class LogoManager : MonoBehaviour
{
    public Sprite[] sprites;
    public Image hundreds;
    public Image ten;
    public Image single_digit;

    public Image slider;
    public Sprite sprite;

    public GameObject logo;
    public GameObject home;
    public GameObject loading;
    public Toggle toggle;
    public GameObject blue;
    public GameObject green;

    public Text text;


    public TextAsset txt;

    [HideInInspector]
    public Interface m_interface;

    public GameObject btnVisitor;
    public GameObject btnLogin;
    public GameObject btnRegedit;
    public GameObject btnStart;

    public RolePanel rolePanel;

    /// <summary>
    /// Not assigned in this class; Update waits for it together with the toggle before switching to
    /// Loading.
    /// </summary>
    [HideInInspector]
    public bool isGet;
    bool isLogin;

    /// <summary>
    /// Seconds for both the logo fade and the loading bar; both start changing once timer passes 1.
    /// </summary>
    private float duration = 2;

    int percent;

    /// <summary>
    /// Login parameters from the saved credentials, filled in Start; guestData holds the generated
    /// guest credentials sent by Login.
    /// </summary>
    Dictionary<byte, object> data = new Dictionary<byte, object>();
    Dictionary<byte, object> guestData = new Dictionary<byte, object>();

    string Username;
    string Password;

    string guestUsername;
    string guestPassword;

    float timer;

    Image logoImage;

    bool isLoading = false;

    bool isOne;



    LevelRequest levelRequest;
    LevelTimeRequest levelTimeRequest;
    AdventurerRequest adventurerRequest;

    void Start()
    {
        
        levelTimeRequest = GetComponent<LevelTimeRequest>();
        levelRequest = GetComponent<LevelRequest>();
        adventurerRequest = GetComponent<AdventurerRequest>();

        text.text = txt.text;
        m_interface = Interface.Logo;

        logo.SetActive(true);
        home.SetActive(false);
        loading.SetActive(false);


        logoImage = logo.transform.GetChild(0).GetComponent<Image>();

        timer = 0;

        // Without a saved file the player must log in or register; with one, the start button logs
        // in with the saved credentials.
        if (!File.Exists(Application.persistentDataPath + "/user.json"))
        {
            btnVisitor.SetActive(false);
            btnLogin.SetActive(true);
            btnRegedit.SetActive(true);

            btnStart.SetActive(false);
        }

        else
        {
            btnVisitor.SetActive(false);
            btnLogin.SetActive(false);
            btnRegedit.SetActive(false);

            btnStart.SetActive(true);

            User user = ReadJson();
            Username = user.username;
            Password = user.password;


            // A saved file without a password falls back to the login and register buttons.
            if (Password != null)
            {
                data.Add((byte)ParameterCode.Username, Username);
                data.Add((byte)ParameterCode.Password, Password);
            }
            else
            {
                btnVisitor.SetActive(false);
                btnLogin.SetActive(true);
                btnRegedit.SetActive(true);
                btnStart.SetActive(false);
            }

        }
    }

    void Update()
    {



        switch (m_interface)
        {
            case Interface.Logo:

                timer += Time.deltaTime;

                // The fade runs from timer 1 to 2: alpha is (timer - 1) / 2, so 1.5 s gives 0.25,
                // and at 2 s the image is set fully white.
                if (timer >= 1)
                {
                    Color color = Color.white;
                    color.a = (timer - 1) / 2;
                    logoImage.color = color;
                }

                if (timer >= duration)
                {
                    logoImage.color = Color.white;
                    timer = 0;
                    m_interface = Interface.Home;


                }
                break;

            case Interface.Home:
                logo.SetActive(false);
                home.SetActive(true);
                break;

            case Interface.Loading:

                // isLoading stops the bar once the scene load has started, so the coroutine is
                // started only once.
                if (!isLoading)
                {
                    home.SetActive(false);
                    loading.SetActive(true);

                    timer += Time.deltaTime;

                    if (timer >= 1)
                    {
                        // The bar fills from 0 at 1 s to 1 at 2 s.
                        slider.fillAmount = timer - 1;
                    }

                    if (timer >= duration)
                    {
                        StartCoroutine("LoginToHome");
                        isLoading = true;
                        slider.fillAmount = 1;
                        slider.sprite = sprite;
                        blue.SetActive(false);
                        green.SetActive(true);
                    }
                }


                // The percent is split into three digit sprites, so sprites needs 10 entries.
                // Example: fillAmount 0.37 gives 37, drawn as 0, 3, 7; a full bar gives 1, 0, 0.
                percent = (int)(slider.fillAmount * 100);
                hundreds.sprite = sprites[percent / 100];
                ten.sprite = sprites[(percent / 10) % 10];
                single_digit.sprite = sprites[percent % 10];
                break;

            default:
                break;
        }




        // The login request is sent once per OnButton press, on the next frame.
        if (isLogin)
        {
            if (data != null)
            {
                PhotonEngine.Peer.OpCustom((byte)OperationCode.Login, data, true);
                isLogin = false;
            }

            else
            {
                btnVisitor.SetActive(false);
                btnLogin.SetActive(true);
                btnRegedit.SetActive(true);

                btnStart.SetActive(false);
            }


        }


        switch (API.operationCode)
        {
            case OperationCode.Login:
                // The move to Loading can happen on a later frame than the success, since it waits
                // for the toggle and isGet.
                if (toggle.isOn && isGet)
                {
                    m_interface = Interface.Loading;
                    API.operationCode = OperationCode.defaut;
                }
                switch (API.returnCode)
                {
                    case ReturnCode.Success:
                        // API.userJson is parsed into the shared user, then role, level, level
                        // time and adventurer data are requested for it.
                        API.user = JsonMapper.ToObject<Common.Model.User>(API.userJson);
                        rolePanel.GetRole();
                        levelRequest.GetLevel();
                        levelTimeRequest.GetLevelTime();
                        adventurerRequest.GetAdventurer();

                        // Keeping operationCode and clearing returnCode lets the requests go out
                        // once while this case keeps checking for the move to Loading.
                        API.operationCode = OperationCode.Login;
                        API.returnCode = ReturnCode.Failed;
                        break;

                    case ReturnCode.Failed:
                        break;

                    default:
                        break;
                }

                break;

            case OperationCode.Register:

                if (toggle.isOn && isGet)
                {
                    m_interface = Interface.Loading;
                    API.operationCode = OperationCode.defaut;
                }

                switch (API.returnCode)
                {
                    case ReturnCode.Success:
                        // A new guest gets renaming enabled on the home screen, its generated
                        // credentials saved for the next start, and fresh records created.
                        API.rename = true;
                        SaveJson(guestUsername, guestPassword);
                        API.user = JsonMapper.ToObject<Common.Model.User>(API.userJson);
                        rolePanel.AddRole(API.user);
                        AddLevel(API.user);
                        AddLevelTime(API.user);
                        AddAdventurer(API.user);
                        API.operationCode = OperationCode.Register;
                        API.returnCode = ReturnCode.Failed;
                        break;

                    case ReturnCode.Failed:
                        break;

                    default:
                        break;
                }

                break;


            default:
                break;
        }
    }

    void AddAdventurer(Common.Model.User user)
    {
        // New players own only Happy.
        Common.Model.Adventurer adventurer = new Common.Model.Adventurer();
        adventurer.User = user;

        adventurer.Happy = 1;
        adventurer.Taoyuan = 0;
        adventurer.ColdFront = 0;
        adventurer.YanFemale = 0;

        adventurerRequest.AddAdventurer(adventurer);
    }

    void AddLevel(Common.Model.User user)
    {
        // All ten level values start at 0, the first badge sprite on the home screen.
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

    void AddLevelTime(Common.Model.User user)
    {
        // The level time record also stores the username; every time starts at 0.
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

    public void OnButton()
    {
        isLogin = true;
    }

    /// <summary>
    /// With the toggle on, registers a guest whose username is the date followed by five random
    /// letters and whose password is five random letters followed by the date; with it off, the
    /// first click only turns the toggle on.
    /// </summary>
    public void Login()
    {
        if (toggle.isOn)
        {
            btnVisitor.GetComponent<Button>().interactable = false;

            guestUsername = GetDate() + GetRandomLetters();
            guestPassword = GetRandomLetters() + GetDate();
            guestData.Add((byte)ParameterCode.Username, guestUsername);
            guestData.Add((byte)ParameterCode.Password, guestPassword);

            PhotonEngine.Peer.OpCustom((byte)OperationCode.Register, guestData, true);
        }
        else
        {
            toggle.isOn = true;
        }

    }


    IEnumerator LoginToHome()
    {

        AsyncOperation Async = SceneManager.LoadSceneAsync((int)Scene.Home);

        // Activation is held so the scene does not switch; while it is off, Unity stops progress
        // at 0.9 once loading is done, which the loop below waits for.
        Async.allowSceneActivation = false;


        while (true)
        {

            yield return new WaitForSeconds(0.02f);
            if (Async.progress >= 0.9f)
            {

                break;
            }

        }
        yield return new WaitForSeconds(0f);
        Async.allowSceneActivation = true;
        yield return Async;

    }

    /// <summary>
    /// Returns the MD5 of the UTF-8 bytes as 32 uppercase hex characters, two per byte.
    /// </summary>
    public string CreateMD5Hash(string input)
    {
        MD5 md5 = MD5.Create();
        byte[] inputBytes = Encoding.UTF8.GetBytes(input);
        byte[] hash = md5.ComputeHash(inputBytes);
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            sb.Append(hash[i].ToString("X2"));
        }
        return sb.ToString();
    }

    //写入
    public void SaveJson(string username, string password)
    {
        // Writes a JSON object with username and password to user.json in persistentDataPath,
        // replacing any earlier file; Start reads it back on the next launch.
        JsonData result = new JsonData();
        result["username"] = username;
        result["password"] = password;
        string json = result.ToJson();
        string path = Application.persistentDataPath + "/user.json";
        File.WriteAllText(path, json, Encoding.UTF8);

    }

    //读取
    public User ReadJson()
    {
        // Returns null when no file exists; Start calls it only after checking that the file
        // exists.
        if (File.Exists(Application.persistentDataPath + "/user.json"))
        {
            string json = File.ReadAllText(Application.persistentDataPath + "/user.json");
            return JsonMapper.ToObject<User>(json);
        }
        return null;

    }

    string GetDate()
    {
        // The en-US format puts the date first as month/day/year, so the first space-separated
        // part holds it.
        string str = System.DateTime.Now.ToString(new System.Globalization.CultureInfo("en-US"));
        string[] date = str.Split(' ');
        string[] parts = date[0].Split('/');

        // A one-digit month or day gets a leading zero, so 3 becomes 03, and the result reads
        // year, month, day.
        if (int.Parse(parts[0]) < 10)
            parts[0] = "0" + parts[0];

        if (int.Parse(parts[1]) < 10)
            parts[1] = "0" + parts[1];

        return parts[2] + parts[0] + parts[1];
    }

    string GetRandomLetters()
    {
        // 52 letters; each of the five draws takes a random 32-bit value modulo 52. Example: a
        // draw of 100 gives 100 % 52 = 48, the letter w.
        string alphabet = "A/B/C/D/E/F/G/H/I/J/K/L/M/N/O/P/Q/R/S/T/U/V/W/X/Y/Z/a/b/c/d/e/f/g/h/i/j/k/l/m/n/o/p/q/r/s/t/u/v/w/x/y/z";
        string[] letters = alphabet.Split('/');
        string result = string.Empty;
        using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
        {
            byte[] buffer = new byte[4];
            for (int i = 0; i < 5; i++)
            {
                rng.GetBytes(buffer);
                result += letters[(int)(System.BitConverter.ToUInt32(buffer, 0) % (uint)letters.Length)];
            }
        }
        return result;
    }
}
