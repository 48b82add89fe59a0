/*
 * Runs one level's clock and end-of-run flow, driven by the shared API.game state. Game.Meum shows
 * a four-second countdown image and then switches to Game.Game, where elapsed time appears as four
 * mm:ss digits. Game.Pause shows the pause panel. Game.Fail shows the end panel, saves the best
 * time and the gold earned once, and counts down 9 seconds before loading Home. In that window
 * OnResurrectionClick can revive the player for 10 diamonds, up to three times, and OnAgainClick
 * spends one Life to reload the scene.
 */
using Common.Model;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TimeManager : MonoBehaviour {

    public Sprite[] sprites;
    public Image image;
    public Text text;
    public Text text1;
    public Text text2;
    public Text text3;
    public GameObject panelEnd;
    public Text endText;
    public GameObject panelPause;
    public GameObject happy;
    public GameObject taoyuan;
    public GameObject coldFront;
    public GameObject yanFemale;
    public Text txtLife;
    public Text txtGold;
   

    public Text txt_Resurrection;
    private Vector3 deathPosition;
    private PlayerControl player;

    private float timer;
    private float menuTimer;
    private float totalTimer;
    private int minutes;
    private int secondsTens;
    private int secondsUnits;
    /// <summary>
    /// Seconds left on the end panel before returning Home; set back to 9 on each resurrection.
    /// </summary>
    private float recTimer = 9f;
   

    private RoleRequest roleRequest;
    private LevelTimeRequest levelTimeRequest;

    /// <summary>
    /// Makes the Fail branch save only once per death; a resurrection sets it back to true so the
    /// next death saves again.
    /// </summary>
    private bool isUnsaved = true;
    private int resurrectionCount;
    
    void Awake() {
        // Activates exactly one adventurer object, with happy for any value not listed.
        switch (API.adventurer) {
            case Adventurer.Happy:
                happy.SetActive(true);
                break;
            case Adventurer.Taoyuan:
                taoyuan.SetActive(true);
                break;
            case Adventurer.ColdFront:
                coldFront.SetActive(true);
                break;
            case Adventurer.YanFemale:
                yanFemale.SetActive(true);
                break;
            default:
                happy.SetActive(true);
                break;
        }
      
    }

	void Start () {
        API.rename = false;
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerControl>();

        roleRequest = GetComponent<RoleRequest>();
        levelTimeRequest = GetComponent<LevelTimeRequest>();
        API.game = Game.Meum;
        timer = 0;
        menuTimer = 0;
        minutes = 0;
        secondsTens = 0;
        secondsUnits = 0;
       
    }
	
	void Update () {

        txtLife.text = API.role.Life.ToString();
        if(API.game == Game.Meum) {
            panelPause.SetActive(false);
            if (!image.gameObject.activeSelf) {
                image.gameObject.SetActive(true);
            }
            menuTimer += Time.deltaTime;
            // Picks a sprite per whole second, so menuTimer 2.5 shows sprites[2]; from 4 s play
            // starts and menuTimer resets for the next Meum entry.
            if (menuTimer >= 0f && menuTimer < 1f) {
                image.sprite = sprites[0];
            } else if (menuTimer >= 1f && menuTimer < 2f) {
                image.sprite = sprites[1];
            } else if (menuTimer >= 2f && menuTimer < 3f) {
                image.sprite = sprites[2];
            } else if (menuTimer >= 3f && menuTimer < 4f) {
                image.sprite = sprites[3];
            } else if (menuTimer >= 4f) {
                API.game = Game.Game;
                menuTimer = 0f;
            }
        }
        if (API.game == Game.Game) {
            panelPause.SetActive(false);
            image.gameObject.SetActive(false);
            timer += Time.deltaTime;
            totalTimer += Time.deltaTime;
            // For example, timer 37.4 gives secondsTens 3 and secondsUnits 7; in the frame timer
            // passes 60, minutes rises and the seconds digits keep their last values.
            if (timer >= 60f) {
                minutes += 1;
                timer = 0f;
            } else {
                secondsTens = (int)(timer/10 % 10);
                secondsUnits = (int)(timer % 10);
            }

            // Only the last two minute digits show: minutes 125 would show 2 and 5.
            text.text = (minutes/10 % 10).ToString();
            text1.text = (minutes % 10).ToString();
            text2.text = secondsTens.ToString();
            text3.text = secondsUnits.ToString();
        }
        if (API.game == Game.Pause) {
            panelPause.SetActive(true);
        }
        if (API.game == Game.Fail) {
            panelPause.SetActive(false);
            panelEnd.SetActive(true);
            endText.text = totalTimer.ToString();
            // One gold per three whole seconds played, so totalTimer 47.9 truncates to 47 and
            // gives 15.
            int gold = ((int)totalTimer/3);
            txtGold.text = gold.ToString();
            if (isUnsaved) {
                // totalTimer keeps growing across resurrections, so each save uses the whole run's
                // time.
                UpdateLevelTime(API.user, GetDouble(totalTimer));
                UpdateRoleGold(API.user, gold);
                isUnsaved = false;
            }
            // Recorded every Fail frame, so a revive puts the player back where it last was.
            deathPosition = player.gameObject.transform.position;
            recTimer -= Time.deltaTime;
            // Shows the truncated count, so 8.4 seconds reads (8).
            txt_Resurrection.text = "(" + (int)recTimer + ")";

            if (recTimer < 0) {
                recTimer = 0;
                SceneManager.LoadScene((int)Scene.Home);
            }

        }
       
	}

    /// <summary>
    /// Only level1_0 can change, and only when the new time is larger; the other level fields are
    /// copied from API.levelTime.
    /// </summary>
    public void UpdateLevelTime(Common.Model.User user, double time) {
        LevelTime levelTime = new LevelTime();
        levelTime.Id = API.levelTime.Id;
        levelTime.User = user;
        levelTime.UserName = API.role.Name;

        if (time > API.levelTime.level1_0) {
            levelTime.level1_0 = time;
        } else {
            levelTime.level1_0 = API.levelTime.level1_0;
        }
        levelTime.level1_1 = API.levelTime.level1_1;
        levelTime.level1_2 = API.levelTime.level1_2;
        levelTime.level1_3 = API.levelTime.level1_3;
        levelTime.level1_4 = API.levelTime.level1_4;
        levelTime.level1_5 = API.levelTime.level1_5;

        levelTimeRequest.UpdateLevelTime(levelTime);

    }

    public void UpdateRoleGold(Common.Model.User user, int gold) {
        Role role = new Role();
        role.Id = API.role.Id;
        role.Life = API.role.Life;
        role.Gold = API.role.Gold + gold;
        role.Diamond = API.role.Diamond;
        role.User = user;
        role.Name = API.role.Name;
        role.Head = API.role.Head;

        roleRequest.UpdateRole(role);
    }

    public void OnAgainClick() {
        // Needs at least one Life, spends one and reloads the current scene by build index.
        if (API.role.Life > 0) {
            UpdateRole(API.user);
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);

        }
     

    }

    private void UpdateRole(Common.Model.User user) {
        Role role = new Role();
        role.Id = API.role.Id;
        role.Life = API.role.Life - 1;
        role.Gold = API.role.Gold;
        role.Diamond = API.role.Diamond;
        role.User = user;
        role.Name = API.role.Name;
        role.Head = API.role.Head;

        roleRequest.UpdateRole(role);
    }

    public void OnBackClick()
    {
        SceneManager.LoadScene((int)Scene.Home);

    }

    public void OnPauseClick() {
        API.game = Game.Pause;
    }
    public void OnContinueClick() {
        API.game = Game.Meum;
    }

    /// <summary>
    /// Rounds to three decimals through text, so 12.34567 becomes 12.346.
    /// </summary>
    private double GetDouble(float num) {
        return double.Parse(string.Format("{0:F3}", num));
    }

    public void OnResurrectionClick() {
        // Allowed only while the end countdown runs, with at least 10 diamonds and fewer than
        // three earlier revives on this scene load.
        if (recTimer > 0 && API.role.Diamond >= 10 && resurrectionCount < 3) {
            R_UpdateRole(API.user);
            resurrectionCount++;

            // Resets the player's fields and moves it 0.1 above the recorded death position before
            // play resumes.
            player.invincibleTime = 5f;
            player.canBeHit = false;
            recTimer = 9f;
            player.gameObject.GetComponent<Rigidbody>().useGravity = true;
            player.life = 3;
            player.anim.SetBool("Death", false);
            deathPosition.y += 0.1f;
            player.gameObject.transform.position = deathPosition;
            panelEnd.SetActive(false);
            API.game = Game.Game;
            isUnsaved = true;


        }

    }

    /// <summary>
    /// Charges the 10-diamond revive cost and keeps the other listed role fields as in API.role.
    /// </summary>
    private void R_UpdateRole(Common.Model.User user) {
        Role role = new Role();
        role.Id = API.role.Id;
        role.Life = API.role.Life;
        role.Gold = API.role.Gold;
        role.Diamond = API.role.Diamond - 10;
        role.User = user;
        role.Name = API.role.Name;
        role.Head = API.role.Head;

        roleRequest.UpdateRole(role);
    }
}
