/*
 * Runs one timed level scene as a small state machine driven by the shared API.game value: a
 * four-step countdown, three minutes of play, pause, a revive offer after failure, and scoring
 * after a win. Awake activates the chosen character. Start resets the shared counters and shows
 * the best star record already stored for this level. Update then advances whichever state
 * API.game holds. A win compares this run's stars with the stored record, sends one level update
 * through LevelRequest, and grants gold and lives through RoleRequest. The button handlers spend
 * diamonds to revive, spend one life to replay or go on, or change the state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The Update blocks are separate if statements checked in order Meum, Game, Pause, Fail, Win, so a
/// state set by an earlier block is handled by the later blocks in the same frame.
/// </summary>
public class TimeManager_P : MonoBehaviour {
    /*用于控制时间系统*/
    public Sprite[] sprites;//Sprite类型，用于加载ready_go动画，3, 2, 1, GO!
    /// <summary>
    /// Visible only while API.game is Meum; the Game and Fail blocks hide it every frame.
    /// </summary>
    public Image image;//Image类型，用于加载ready_go动画，3, 2, 1, GO!
    /// <summary>
    /// Shows the tens digit of the remaining minutes, computed as (minutes / 10) % 10.
    /// </summary>
    public Text text;//Text类型，用于显示时间与冲突
    /// <summary>
    /// Shows the units digit of the remaining minutes.
    /// </summary>
    public Text text1;//Text类型，用于显示时间与冲突
    /// <summary>
    /// Shows the tens digit of the remaining seconds within the current minute.
    /// </summary>
    public Text text2;//Text类型，用于显示时间与冲突
    /// <summary>
    /// Shows the units digit of the remaining seconds within the current minute.
    /// </summary>
    public Text text3;//Text类型，用于显示时间与冲突
    /// <summary>
    /// Shown on every frame spent in Fail and hidden again only by a successful
    /// OnResurrectionClick.
    /// </summary>
    public GameObject endPanel;//结束面板
    /// <summary>
    /// Shown on every frame in Pause and hidden on every frame of the Meum countdown, including the
    /// countdown that follows OnContinueClick.
    /// </summary>
    public GameObject panelPause;//暂停面板
    public Text textNum;//关卡数目
    /// <summary>
    /// The three star icons are only ever switched to the filled sprite, never back. Start fills
    /// them from the stored record, and a win fills them from this run's result.
    /// </summary>
    public Image image1;//星星图片,用于小关完成状态
    public Image image2;//星星图片,用于小关完成状态
    public Image image3;//星星图片,用于小关完成状态
    /// <summary>
    /// The filled star image assigned to image1 to image3 when a star is earned or already on
    /// record.
    /// </summary>
    public Sprite sprite;//星星图片,用于小关完成状态

    //通关时，图片显示
    public GameObject star1;//关卡1显示
    public GameObject star2;//关卡2显示
    public GameObject star3;//关卡3显示
    /// <summary>
    /// starText1 to starText3 are switched on together with star1 to star3 as each star tier is met
    /// at a win.
    /// </summary>
    public GameObject starText1;//关卡1显示  //通关文本，用于评价关卡完成状态
    public GameObject starText2;//关卡2显示
    public GameObject starText3;//关卡3显示

    /*胜利后时间类,用于小关完成数据的更新*/
    public Text txt_Gold;//用于显示角色金币数
    /// <summary>
    /// txt_Gold and txt_Life are written only inside UpdateLevel and show the reward just granted,
    /// for example "700" and "0".
    /// </summary>
    public Text txt_Life;//用于显示角色生命数

    /*用于复活*/
    public Text txt_Resurrection;//用于显示复活倒计时

    /// <summary>
    /// Exactly one of these four character objects is activated in Awake, chosen by API.adventurer.
    /// </summary>
    public GameObject happy;
    public GameObject taoyuan;
    public GameObject coldFront;
    public GameObject yanFemale;
    /// <summary>
    /// Refreshed from the player's position on every Fail frame, so it holds where the player stood
    /// when the failure screen was last updated. OnResurrectionClick reuses its x and z.
    /// </summary>
    private Vector3 deathPosition;

    /// <summary>
    /// Looked up once in Start; its life field decides the second and third stars, and the revive
    /// code writes to it.
    /// </summary>
    private PlayerControl_P player;

    /// <summary>
    /// Seconds elapsed in the current countdown; 0 to 1 shows frame 0, and 4 or more ends the
    /// countdown.
    /// </summary>
    private float menuTimer;//菜单时间
    /// <summary>
    /// minutes, secondsTens and secondsUnits are recomputed from timer on every Game frame and only
    /// feed the four digit texts.
    /// </summary>
    private int minutes;
    private int secondsTens;
    private int secondsUnits;

    /// <summary>
    /// This run's stars, 1 to 3, set only in the Win block; it stays 0 until the player wins.
    /// </summary>
    private int star = 0;//完成状态，0为空  1,2,3为相应星级
    /// <summary>
    /// The star count already stored for this level, read once in Start. It is the baseline that
    /// keeps the saved record from going down and that decides the size of the reward.
    /// </summary>
    private int starSelf = 0;//完成状态，0为空  1,2,3为相应星级

    /// <summary>
    /// Both request components are fetched from this same GameObject in Start and do all the
    /// saving. Role changes go through roleRequest, and the star record goes through levelRequest.
    /// </summary>
    private LevelRequest levelRequest;
    private RoleRequest roleRequest;

    /// <summary>
    /// Seconds left to accept a revive. It counts down only in Fail, resets to 9 after a revive,
    /// and the scene returns Home when it drops below 0.
    /// </summary>
    private float recTimer = 9f;//复活时间
    /// <summary>
    /// Total play time, 180 seconds (3:00). Start sets it again, and it shrinks only while API.game
    /// is Game.
    /// </summary>
    private float timer = 180f;//游戏总时间
    /// <summary>
    /// Lets the Win block save the result once per scene load, even though that block runs on every
    /// frame while the game stays in Win.
    /// </summary>
    private bool isUnsaved = true;
    /// <summary>
    /// Set after a revive and never cleared within the scene load, so a revived run can earn at
    /// most one star.
    /// </summary>
    private bool isResurrection = false;//是否复活过
    /// <summary>
    /// Awake runs before any Start, so the character chosen here is already active when Start
    /// searches for the Player tag. FindGameObjectWithTag only returns active objects.
    /// </summary>
    private void Awake()
    {/*根据角色类别设置角色*/
        switch (API.adventurer)
        {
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
            // Any adventurer value not listed falls back to the Happy character.
            default:
                happy.SetActive(true);
                break;
        }
    }
    // Use this for initialization
    void Start () {
        API.rename = false;
        // Both components must sit on this GameObject. If one is missing its field stays null, and
        // the first save through it would throw.
        levelRequest = this.GetComponent<LevelRequest>();
        roleRequest = this.GetComponent<RoleRequest>();
        // The player is found by tag after Awake has switched on one character. If no active
        // object has the tag, the chained GetComponent call throws.
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerControl_P>();

        // Clears the shared pickup counter that the Win block compares with 13 for the third star,
        // so earlier scenes do not carry a count into this one.
        API.count = 0;
        // Every load starts in Meum, the countdown state, with the clock and digit fields zeroed
        // and timer back at 180.
        API.game = Game.Meum;
        menuTimer = 0;
        timer = 180;
        minutes = 0;
        secondsTens = 0;
        secondsUnits = 0;
        /*根据level场景关卡，判断最终星级*/
        switch (SceneManager.GetActiveScene().buildIndex)
        {
            case (int)Scene.Game_P_1:
                /*给样关卡的最后结果设置初值*/
                textNum.text = "第1-1关";
                // Maps the stored value to starSelf and fills that many star icons; for example, 2
                // fills image1 and image2. Values outside 0 to 3 leave starSelf at 0 and fill no
                // icon.
                switch (API.level.level1_1)
                {
                    case 0:
                        starSelf = 0;
                        break;
                    case 1:
                        image1.sprite = sprite;
                        starSelf = 1;
                        break;
                    case 2:
                        image1.sprite = sprite;
                        image2.sprite = sprite;
                        starSelf = 2;
                        break;
                    case 3:
                        image1.sprite = sprite;
                        image2.sprite = sprite;
                        image3.sprite = sprite;
                        starSelf = 3;
                        break;
                    default:
                        break;
                }
                break;
            // Each case from here on repeats the same mapping for the next stored slot and
            // caption.
            case (int)Scene.Game_P_2:
                /*给样关卡的最后结果设置初值*/
                textNum.text = "第1-2关";
                switch (API.level.level1_2)
                {
                    case 0:
                        starSelf = 0;
                        break;
                    case 1:
                        image1.sprite = sprite;
                        starSelf = 1;
                        break;
                    case 2:
                        image1.sprite = sprite;
                        image2.sprite = sprite;
                        starSelf = 2;
                        break;
                    case 3:
                        image1.sprite = sprite;
                        image2.sprite = sprite;
                        image3.sprite = sprite;
                        starSelf = 3;
                        break;
                    default:
                        break;
                }
                break;
            case (int)Scene.Game_P_3:
                /*给样关卡的最后结果设置初值*/
                textNum.text = "第1-3关";
                switch (API.level.level1_3)
                {
                    case 0:
                        starSelf = 0;
                        break;
                    case 1:
                        image1.sprite = sprite;
                        starSelf = 1;
                        break;
                    case 2:
                        image1.sprite = sprite;
                        image2.sprite = sprite;
                        starSelf = 2;
                        break;
                    case 3:
                        image1.sprite = sprite;
                        image2.sprite = sprite;
                        image3.sprite = sprite;
                        starSelf = 3;
                        break;
                    default:
                        break;
                }
                break;
            case (int)Scene.Game_P_4:
                /*给样关卡的最后结果设置初值*/
                textNum.text = "第1-4关";
                switch (API.level.level1_4)
                {
                    case 0:
                        starSelf = 0;
                        break;
                    case 1:
                        image1.sprite = sprite;
                        starSelf = 1;
                        break;
                    case 2:
                        image1.sprite = sprite;
                        image2.sprite = sprite;
                        starSelf = 2;
                        break;
                    case 3:
                        image1.sprite = sprite;
                        image2.sprite = sprite;
                        image3.sprite = sprite;
                        starSelf = 3;
                        break;
                    default:
                        break;
                }
                break;
            case (int)Scene.Game_P_5:
                /*给样关卡的最后结果设置初值*/
                textNum.text = "第1-5关";
                switch (API.level.level1_5)
                {
                    case 0:
                        starSelf = 0;
                        break;
                    case 1:
                        image1.sprite = sprite;
                        starSelf = 1;
                        break;
                    case 2:
                        image1.sprite = sprite;
                        image2.sprite = sprite;
                        starSelf = 2;
                        break;
                    case 3:
                        image1.sprite = sprite;
                        image2.sprite = sprite;
                        image3.sprite = sprite;
                        starSelf = 3;
                        break;
                    default:
                        break;
                }
                break;
            case (int)Scene.Game_P_6:
                /*给样关卡的最后结果设置初值*/
                textNum.text = "第1-6关";
                switch (API.level.level1_6)
                {
                    case 0:
                        starSelf = 0;
                        break;
                    case 1:
                        image1.sprite = sprite;
                        starSelf = 1;
                        break;
                    case 2:
                        image1.sprite = sprite;
                        image2.sprite = sprite;
                        starSelf = 2;
                        break;
                    case 3:
                        image1.sprite = sprite;
                        image2.sprite = sprite;
                        image3.sprite = sprite;
                        starSelf = 3;
                        break;
                    default:
                        break;
                }
                break;
            case (int)Scene.Game_P_7:
                /*给样关卡的最后结果设置初值*/
                textNum.text = "第1-7关";
                switch (API.level.level1_7)
                {
                    case 0:
                        starSelf = 0;
                        break;
                    case 1:
                        image1.sprite = sprite;
                        starSelf = 1;
                        break;
                    case 2:
                        image1.sprite = sprite;
                        image2.sprite = sprite;
                        starSelf = 2;
                        break;
                    case 3:
                        image1.sprite = sprite;
                        image2.sprite = sprite;
                        image3.sprite = sprite;
                        starSelf = 3;
                        break;
                    default:
                        break;
                }
                break;
            case (int)Scene.Game_P_8:
                /*给样关卡的最后结果设置初值*/
                textNum.text = "第1-8关";
                switch (API.level.level1_8)
                {
                    case 0:
                        starSelf = 0;
                        break;
                    case 1:
                        image1.sprite = sprite;
                        starSelf = 1;
                        break;
                    case 2:
                        image1.sprite = sprite;
                        image2.sprite = sprite;
                        starSelf = 2;
                        break;
                    case 3:
                        image1.sprite = sprite;
                        image2.sprite = sprite;
                        image3.sprite = sprite;
                        starSelf = 3;
                        break;
                    default:
                        break;
                }
                break;
            case (int)Scene.Game_P_9:
                /*给样关卡的最后结果设置初值*/
                textNum.text = "第1-9关";
                switch (API.level.level1_9)
                {
                    case 0:
                        starSelf = 0;
                        break;
                    case 1:
                        image1.sprite = sprite;
                        starSelf = 1;
                        break;
                    case 2:
                        image1.sprite = sprite;
                        image2.sprite = sprite;
                        starSelf = 2;
                        break;
                    case 3:
                        image1.sprite = sprite;
                        image2.sprite = sprite;
                        image3.sprite = sprite;
                        starSelf = 3;
                        break;
                    default:
                        break;
                }
                break;
            // Last level slot; OnContinueNextClick will not load a scene past this level's build
            // index.
            case (int)Scene.Game_P_10:
                /*给样关卡的最后结果设置初值*/
                textNum.text = "第1-10关";
                switch (API.level.level1_10)
                {
                    case 0:
                        starSelf = 0;
                        break;
                    case 1:
                        image1.sprite = sprite;
                        starSelf = 1;
                        break;
                    case 2:
                        image1.sprite = sprite;
                        image2.sprite = sprite;
                        starSelf = 2;
                        break;
                    case 3:
                        image1.sprite = sprite;
                        image2.sprite = sprite;
                        image3.sprite = sprite;
                        starSelf = 3;
                        break;
                    default:
                        break;
                }
                break;
            // Scenes outside Game_P_1 to Game_P_10 keep starSelf at 0 and leave the caption as it
            // was.
            default:
                break;
        }
    }
	
	// Update is called once per frame
	void Update () {
        // The countdown runs while API.game is Meum. That happens after Start and again after
        // OnContinueClick.
        if (API.game == Game.Meum)
        {/*用于加载ready_go动画，3, 2, 1, GO!*/
            // Hiding the pause panel here is what closes it after OnContinueClick moves the state
            // back to Meum.
            panelPause.SetActive(false);
            if (!image.gameObject.activeSelf)
            {
                image.gameObject.SetActive(true);
            }
            // Accumulates frame time. For example, at 2.4 seconds the third frame, sprites[2], is
            // shown, and any value of 4 or more ends the countdown.
            menuTimer += Time.deltaTime;
            if (menuTimer >= 0 && menuTimer < 1)
            {
                image.sprite = sprites[0];
            }
            else if (menuTimer >= 1 && menuTimer < 2)
            {
                image.sprite = sprites[1];
            }
            else if (menuTimer >= 2 && menuTimer < 3)
            {
                image.sprite = sprites[2];
            }
            else if (menuTimer >= 3 && menuTimer < 4)
            {
                image.sprite = sprites[3];
            }
            else if (menuTimer >= 4)
            {
                // Switching to Game here lets the Game block below run in the same frame, so the
                // countdown image is hidden at once.
                API.game = Game.Game;
                // Resetting to 0 makes any later countdown, for example after a pause, start again
                // from the first frame.
                menuTimer = 0;
            }
        }
        if (API.game == Game.Game)
        {/*用于隐藏ready_go动画，3, 2, 1, GO!*/
            image.gameObject.SetActive(false);
            /*用于时间管理*/
            timer -= Time.deltaTime;
            if (timer <= 0)//结束时间，关卡失败
            {
                // Running out of time uses the same Fail path as a death. The Fail block further
                // down runs in this same frame and opens the revive panel.
                API.game = Game.Fail;//时间结束，游戏失败
            }
            // The cast binds to timer before the division, so this is integer division. For timer
            // 125.7, (int)125.7 is 125, and 125 / 60 gives 2 minutes.
            minutes = (int)timer / 60;
            // For timer 125.7 with 2 minutes, (125.7 - 120) / 10 is 0.57, which truncates to a
            // tens digit of 0.
            secondsTens = (int)(((timer - 60 * minutes) / 10) % 10);
            // For timer 125.7, 5.7 % 10 is 5.7, which truncates to a units digit of 5. The display
            // reads 0 2 0 5.
            secondsUnits = (int)((timer - 60 * minutes) % 10);
            text.text = ((minutes / 10) % 10).ToString();
            text1.text = (minutes % 10).ToString();
            text2.text = secondsTens.ToString();
            text3.text = secondsUnits.ToString();
        }
        if(API.game == Game.Pause)
        {
            // The panel is only shown here. It is hidden again by the Meum block once
            // OnContinueClick sets that state.
            panelPause.SetActive(true);
        }

        // The revive screen is handled here on every frame while API.game is Fail, whether time
        // ran out or the player died.
        if (API.game == Game.Fail)
        {
            image.gameObject.SetActive(false);//隐藏ready_go动画
            endPanel.SetActive(true);//显示复活界面
            // Re-read on every frame, so the value used by a revive is the player's position on
            // the last Fail frame before the click.
            deathPosition = player.gameObject.transform.position;

            recTimer -= Time.deltaTime;
            // The revive countdown text shows whole seconds, so recTimer 8.6 displays as "(8)".
            txt_Resurrection.text = "(" + ((int)recTimer) + ")";
            if (recTimer < 0)//如倒计时结束，无选择，进入菜单界面
            {
                // Leaving Fail without a revive loads the Home scene. No life or diamond update is
                // sent on this path.
                recTimer = 0;
                SceneManager.LoadScene((int)Scene.Home);//进入关卡切换场景
            }
        }
        /*如果通关*/

        if (API.game == Game.Win)//游戏胜利时
        {
            /*显示通关状态，*/
            image1.sprite = sprite;
            // The Win block repeats on every frame while API.game stays Win. The first star and
            // its icon are granted for any win.
            star1.SetActive(true);
            starText1.SetActive(true);
            star = 1;
            // The second star needs the player still at life 3, the value a revive also restores,
            // and no revive in this scene load.
            if (player.life == 3 && !isResurrection) //如果死亡次数为0
            {
                image2.sprite = sprite;
                star2.SetActive(true);
                starText2.SetActive(true);
                star = 2;
            }
            // The third star needs the second star's conditions and exactly 13 pickups counted in
            // API.count since Start. More or fewer pickups earn no third star.
            if (API.count == 13&& player.life == 3 && !isResurrection) //如果收集物品为13
            {
                image3.sprite = sprite;
                star3.SetActive(true);
                starText3.SetActive(true);
                star = 3;
            }
            /*当游戏胜利时执行*/
            if (isUnsaved)
            {//若吃的星星数目小于等于关卡存在的星星数，则进行刷新
                // Saves the larger of this run's stars and the stored record, so the record never
                // goes down. For example, stored 2 and a 1-star run still saves 2.
                if (star >= starSelf)
                {
                    // The build index minus 3 is the slot number UpdateLevel expects, 1 to 10. A
                    // scene at any other offset lands in UpdateLevel's default branch, which
                    // grants no reward.
                    UpdateLevel(API.user, SceneManager.GetActiveScene().buildIndex - 3, star);//开始更新用户昨晚的关卡信息
                }
                else
                {
                    UpdateLevel(API.user, SceneManager.GetActiveScene().buildIndex - 3, starSelf);//开始更新用户昨晚的关卡信息
                }
                // Cleared after the first save, so later Win frames only repaint the stars and
                // never send a second update.
                isUnsaved = false;
            }
        }
    }
    /// <summary>
    /// The revive button works only while the revive countdown and the level clock both have time
    /// left and the stored role holds at least 10 diamonds. Otherwise the click does nothing.
    /// </summary>
    public void OnResurrectionClick()//如果复活
    {
        if (recTimer > 0 && timer > 0 && API.role.Diamond >= 10)
        {
            // Sends the 10-diamond charge before the game resumes. The check above reads
            // API.role.Diamond, and only the request component decides when that value changes.
            R_UpdateRole(API.user);
            recTimer = 9f;
            // Marking the revive caps this run at one star in the Win block, even though life is
            // set back to 3 on the next line.
            isResurrection = true;
            // Gravity is switched back on and the death animation flag is cleared, so the
            // character falls back into play from above its death point.
            this.player.gameObject.GetComponent<Rigidbody>().useGravity = true;
            this.player.life = 3;
            this.player.anim.SetBool("Death", false);
            // Keeps the x and z of the last Fail frame and drops the player back in from height
            // 10.
            deathPosition.y = 10;
            player.gameObject.transform.position = deathPosition;
            endPanel.SetActive(false);
            // The state goes straight back to Game, not Meum, so play resumes with no countdown
            // and the clock carries on from where it stopped.
            API.game = Game.Game;
        }
    }
    /// <summary>
    /// 开始消费用户点
    /// </summary>
    private void UpdateRole(Common.Model.User user)
    {
        // UpdateRole builds a full role record from API.role and changes only Life, to one less,
        // then sends it. OnAgainClick and OnContinueNextClick use it as the cost of starting a
        // level.
        Common.Model.Role role = new Common.Model.Role();
        role.Id = API.role.Id;
        role.Life = API.role.Life - 1;
        role.Gold = API.role.Gold;
        role.Diamond = API.role.Diamond;
        role.User = user;
        role.Name = API.role.Name;
        role.Head = API.role.Head;
        roleRequest.UpdateRole(role);
    }
    /// <summary>
    /// 开始复活消费钻石
    /// </summary>
    private void R_UpdateRole(Common.Model.User user)
    {
        // R_UpdateRole sends the revive cost: a copy of API.role with Diamond lowered by 10 and
        // every other field unchanged.
        Common.Model.Role role = new Common.Model.Role();
        role.Id = API.role.Id;
        role.Life = API.role.Life;
        role.Gold = API.role.Gold;
        role.Diamond = (API.role.Diamond - 10);
        role.User = user;
        role.Name = API.role.Name;
        role.Head = API.role.Head;
        roleRequest.UpdateRole(role);
    }
    /// <summary>
    /// 开始胜利后，为用户更新角色记录(Gold与life)
    /// </summary>
    private void W_UpdateRole(Common.Model.User user, int gold,int life)
    {
        // W_UpdateRole sends the win reward: a copy of API.role with the given gold and life
        // amounts added. The base values come from API.role as read at the moment of the call.
        Common.Model.Role role = new Common.Model.Role();
        role.Id = API.role.Id;
        role.Life = API.role.Life + life;
        role.Gold = API.role.Gold + gold;
        role.Diamond = API.role.Diamond;
        role.User = user;
        role.Name = API.role.Name;
        role.Head = API.role.Head;
        roleRequest.UpdateRole(role);
    }
    /// <summary>
    /// 开始胜利后，为用户更新关卡记录
    /// </summary>
    private void UpdateLevel(Common.Model.User user,int num,int star)
    {
        // UpdateLevel rebuilds the whole ten-slot level record, sets slot num to the given star
        // value and copies every other slot from API.level. It also pays the reward and sends the
        // record. The star parameter hides the field of the same name.
        Common.Model.Level level = new Common.Model.Level();
        level.Id = API.level.Id;
        level.User = user;
        // Slots 1 to 10 differ only in which field takes the new value. Any other num copies all
        // ten slots unchanged, grants nothing and leaves the reward texts as they were.
        switch (num)
        {
            // The reward depends on the old record and the new star count. Reaching 1 from 0 pays
            // 200 gold, reaching 2 pays 500 from 1 and 700 from 0, and reaching 3 pays 500, 1000
            // or 1200 gold from 2, 1 or 0, plus one life.
            case 1:
                level.level1_1 = star;
                // The caller passes max(run, record), so this test is true only when the run beat
                // the stored record. An equal or lower run lands in the else branch.
                if (star > starSelf)
                {
                    switch (star)
                    {
                        case 1:
                        W_UpdateRole(API.user, 200, 0);
                        txt_Gold.text = "200";
                        txt_Life.text = "0";
                        break;
                        // For star 2, starSelf can only be 0 or 1 here. Anything other than 1
                        // takes the else branch: 0 to 2 pays 700 gold.
                        case 2:
                            if (starSelf == 1)
                            {
                                W_UpdateRole(API.user, 500, 0);
                                txt_Gold.text = "500";
                                txt_Life.text = "0";
                            }
                            else
                            {
                                W_UpdateRole(API.user, 700, 0);
                                txt_Gold.text = "700";
                                txt_Life.text = "0";
                            }
                            break;
                        // For star 3, starSelf is 0, 1 or 2 here, so exactly one of the three
                        // independent ifs matches. For example, starSelf 1 pays 1000 gold and 1
                        // life.
                        case 3:
                            if (starSelf == 2)
                            {
                                W_UpdateRole(API.user, 500, 1);
                                txt_Gold.text = "500";
                                txt_Life.text = "1";
                            }
                            if (starSelf == 1)
                            {
                                W_UpdateRole(API.user, 1000, 1);
                                txt_Gold.text = "1000";
                                txt_Life.text = "1";
                            }
                            if (starSelf == 0)
                            {
                                W_UpdateRole(API.user, 1200, 1);
                                txt_Gold.text = "1200";
                                txt_Life.text = "1";
                            }
                            break;
                        default:
                            break;
                    }
                }else//50金币，0生命
                {
                    // A win that does not beat the record still pays a flat 50 gold and no life.
                    // For example, record 2 and a 1-star run saves 2 again and pays 50.
                    W_UpdateRole(API.user, 50, 0);//50金币，0生命
                    txt_Gold.text = "50";
                    txt_Life.text = "0";
                }
                // The slots after the one being updated are copied unchanged so the update does
                // not overwrite other levels' records.
                level.level1_2 = API.level.level1_2;
                level.level1_3 = API.level.level1_3;
                level.level1_4 = API.level.level1_4;
                level.level1_5 = API.level.level1_5;
                level.level1_6 = API.level.level1_6;
                level.level1_7 = API.level.level1_7;
                level.level1_8 = API.level.level1_8;
                level.level1_9 = API.level.level1_9;
                level.level1_10 = API.level.level1_10;
                break;
            // Slots 2 to 10 repeat the slot 1 logic and reward table. Only the field that takes
            // the new value changes.
            case 2:
                level.level1_1 = API.level.level1_1;
                level.level1_2 = star;
                if (star > starSelf)
                {
                    switch (star)
                    {
                        case 1:
                        W_UpdateRole(API.user, 200, 0);
                        txt_Gold.text = "200";
                        txt_Life.text = "0";
                        break;
                        case 2:
                            if (starSelf == 1)
                            {
                                W_UpdateRole(API.user, 500, 0);
                                txt_Gold.text = "500";
                                txt_Life.text = "0";
                            }
                            else
                            {
                                W_UpdateRole(API.user, 700, 0);
                                txt_Gold.text = "700";
                                txt_Life.text = "0";
                            }
                            break;
                        case 3:
                            if (starSelf == 2)
                            {
                                W_UpdateRole(API.user, 500, 1);
                                txt_Gold.text = "500";
                                txt_Life.text = "1";
                            }
                            if (starSelf == 1)
                            {
                                W_UpdateRole(API.user, 1000, 1);
                                txt_Gold.text = "1000";
                                txt_Life.text = "1";
                            }
                            if (starSelf == 0)
                            {
                                W_UpdateRole(API.user, 1200, 1);
                                txt_Gold.text = "1200";
                                txt_Life.text = "1";
                            }
                            break;
                        default:
                            break;
                    }
                }else//50金币，0生命
                {
                    W_UpdateRole(API.user, 50, 0);//50金币，0生命
                    txt_Gold.text = "50";
                    txt_Life.text = "0";
                }
                level.level1_3 = API.level.level1_3;
                level.level1_4 = API.level.level1_4;
                level.level1_5 = API.level.level1_5;
                level.level1_6 = API.level.level1_6;
                level.level1_7 = API.level.level1_7;
                level.level1_8 = API.level.level1_8;
                level.level1_9 = API.level.level1_9;
                level.level1_10 = API.level.level1_10;
                break;
            case 3:
                level.level1_1 = API.level.level1_1;
                level.level1_2 = API.level.level1_2;
                level.level1_3 = star;
                if (star > starSelf)
                {
                    switch (star)
                    {
                        case 1:
                        W_UpdateRole(API.user, 200, 0);
                        txt_Gold.text = "200";
                        txt_Life.text = "0";
                        break;
                        case 2:
                            if (starSelf == 1)
                            {
                                W_UpdateRole(API.user, 500, 0);
                                txt_Gold.text = "500";
                                txt_Life.text = "0";
                            }
                            else
                            {
                                W_UpdateRole(API.user, 700, 0);
                                txt_Gold.text = "700";
                                txt_Life.text = "0";
                            }
                            break;
                        case 3:
                            if (starSelf == 2)
                            {
                                W_UpdateRole(API.user, 500, 1);
                                txt_Gold.text = "500";
                                txt_Life.text = "1";
                            }
                            if (starSelf == 1)
                            {
                                W_UpdateRole(API.user, 1000, 1);
                                txt_Gold.text = "1000";
                                txt_Life.text = "1";
                            }
                            if (starSelf == 0)
                            {
                                W_UpdateRole(API.user, 1200, 1);
                                txt_Gold.text = "1200";
                                txt_Life.text = "1";
                            }
                            break;
                        default:
                            break;
                    }
                }else//50金币，0生命
                {
                    W_UpdateRole(API.user, 50, 0);//50金币，0生命
                    txt_Gold.text = "50";
                    txt_Life.text = "0";
                }
                level.level1_4 = API.level.level1_4;
                level.level1_5 = API.level.level1_5;
                level.level1_6 = API.level.level1_6;
                level.level1_7 = API.level.level1_7;
                level.level1_8 = API.level.level1_8;
                level.level1_9 = API.level.level1_9;
                level.level1_10 = API.level.level1_10;
                break;
            case 4:
                level.level1_1 = API.level.level1_1;
                level.level1_2 = API.level.level1_2;
                level.level1_3 = API.level.level1_3;
                level.level1_4 = star;
                if (star > starSelf)
                {
                    switch (star)
                    {
                        case 1:
                        W_UpdateRole(API.user, 200, 0);
                        txt_Gold.text = "200";
                        txt_Life.text = "0";
                        break;
                        case 2:
                            if (starSelf == 1)
                            {
                                W_UpdateRole(API.user, 500, 0);
                                txt_Gold.text = "500";
                                txt_Life.text = "0";
                            }
                            else
                            {
                                W_UpdateRole(API.user, 700, 0);
                                txt_Gold.text = "700";
                                txt_Life.text = "0";
                            }
                            break;
                        case 3:
                            if (starSelf == 2)
                            {
                                W_UpdateRole(API.user, 500, 1);
                                txt_Gold.text = "500";
                                txt_Life.text = "1";
                            }
                            if (starSelf == 1)
                            {
                                W_UpdateRole(API.user, 1000, 1);
                                txt_Gold.text = "1000";
                                txt_Life.text = "1";
                            }
                            if (starSelf == 0)
                            {
                                W_UpdateRole(API.user, 1200, 1);
                                txt_Gold.text = "1200";
                                txt_Life.text = "1";
                            }
                            break;
                        default:
                            break;
                    }
                }else//50金币，0生命
                {
                    W_UpdateRole(API.user, 50, 0);//50金币，0生命
                    txt_Gold.text = "50";
                    txt_Life.text = "0";
                }
                level.level1_5 = API.level.level1_5;
                level.level1_6 = API.level.level1_6;
                level.level1_7 = API.level.level1_7;
                level.level1_8 = API.level.level1_8;
                level.level1_9 = API.level.level1_9;
                level.level1_10 = API.level.level1_10;
                break;
            // From slot 5 on, all ten slots are set before the reward block. The reward code does
            // not read the level record, so the order has no effect on the result.
            case 5:
                level.level1_1 = API.level.level1_1;
                level.level1_2 = API.level.level1_2;
                level.level1_3 = API.level.level1_3;
                level.level1_4 = API.level.level1_4;
                level.level1_5 = star;
                level.level1_6 = API.level.level1_6;
                level.level1_7 = API.level.level1_7;
                level.level1_8 = API.level.level1_8;
                level.level1_9 = API.level.level1_9;
                level.level1_10 = API.level.level1_10;
                if (star > starSelf)
                {
                    switch (star)
                    {
                        case 1:
                        W_UpdateRole(API.user, 200, 0);
                        txt_Gold.text = "200";
                        txt_Life.text = "0";
                        break;
                        case 2:
                            if (starSelf == 1)
                            {
                                W_UpdateRole(API.user, 500, 0);
                                txt_Gold.text = "500";
                                txt_Life.text = "0";
                            }
                            else
                            {
                                W_UpdateRole(API.user, 700, 0);
                                txt_Gold.text = "700";
                                txt_Life.text = "0";
                            }
                            break;
                        case 3:
                            if (starSelf == 2)
                            {
                                W_UpdateRole(API.user, 500, 1);
                                txt_Gold.text = "500";
                                txt_Life.text = "1";
                            }
                            if (starSelf == 1)
                            {
                                W_UpdateRole(API.user, 1000, 1);
                                txt_Gold.text = "1000";
                                txt_Life.text = "1";
                            }
                            if (starSelf == 0)
                            {
                                W_UpdateRole(API.user, 1200, 1);
                                txt_Gold.text = "1200";
                                txt_Life.text = "1";
                            }
                            break;
                        default:
                            break;
                    }
                }else//50金币，0生命
                {
                    W_UpdateRole(API.user, 50, 0);//50金币，0生命
                    txt_Gold.text = "50";
                    txt_Life.text = "0";
                }
                break;
            case 6:
                level.level1_1 = API.level.level1_1;
                level.level1_2 = API.level.level1_2;
                level.level1_3 = API.level.level1_3;
                level.level1_4 = API.level.level1_4;
                level.level1_5 = API.level.level1_5;
                level.level1_6 = star;
                level.level1_7 = API.level.level1_7;
                level.level1_8 = API.level.level1_8;
                level.level1_9 = API.level.level1_9;
                level.level1_10 = API.level.level1_10;
                if (star > starSelf)
                {
                    switch (star)
                    {
                        case 1:
                        W_UpdateRole(API.user, 200, 0);
                        txt_Gold.text = "200";
                        txt_Life.text = "0";
                        break;
                        case 2:
                            if (starSelf == 1)
                            {
                                W_UpdateRole(API.user, 500, 0);
                                txt_Gold.text = "500";
                                txt_Life.text = "0";
                            }
                            else
                            {
                                W_UpdateRole(API.user, 700, 0);
                                txt_Gold.text = "700";
                                txt_Life.text = "0";
                            }
                            break;
                        case 3:
                            if (starSelf == 2)
                            {
                                W_UpdateRole(API.user, 500, 1);
                                txt_Gold.text = "500";
                                txt_Life.text = "1";
                            }
                            if (starSelf == 1)
                            {
                                W_UpdateRole(API.user, 1000, 1);
                                txt_Gold.text = "1000";
                                txt_Life.text = "1";
                            }
                            if (starSelf == 0)
                            {
                                W_UpdateRole(API.user, 1200, 1);
                                txt_Gold.text = "1200";
                                txt_Life.text = "1";
                            }
                            break;
                        default:
                            break;
                    }
                }else//50金币，0生命
                {
                    W_UpdateRole(API.user, 50, 0);//50金币，0生命
                    txt_Gold.text = "50";
                    txt_Life.text = "0";
                }
                break;
            case 7:
                level.level1_1 = API.level.level1_1;
                level.level1_2 = API.level.level1_2;
                level.level1_3 = API.level.level1_3;
                level.level1_4 = API.level.level1_4;
                level.level1_5 = API.level.level1_5;
                level.level1_6 = API.level.level1_6;
                level.level1_7 = star;
                level.level1_8 = API.level.level1_8;
                level.level1_9 = API.level.level1_9;
                level.level1_10 = API.level.level1_10;
                if (star > starSelf)
                {
                    switch (star)
                    {
                        case 1:
                        W_UpdateRole(API.user, 200, 0);
                        txt_Gold.text = "200";
                        txt_Life.text = "0";
                        break;
                        case 2:
                            if (starSelf == 1)
                            {
                                W_UpdateRole(API.user, 500, 0);
                                txt_Gold.text = "500";
                                txt_Life.text = "0";
                            }
                            else
                            {
                                W_UpdateRole(API.user, 700, 0);
                                txt_Gold.text = "700";
                                txt_Life.text = "0";
                            }
                            break;
                        case 3:
                            if (starSelf == 2)
                            {
                                W_UpdateRole(API.user, 500, 1);
                                txt_Gold.text = "500";
                                txt_Life.text = "1";
                            }
                            if (starSelf == 1)
                            {
                                W_UpdateRole(API.user, 1000, 1);
                                txt_Gold.text = "1000";
                                txt_Life.text = "1";
                            }
                            if (starSelf == 0)
                            {
                                W_UpdateRole(API.user, 1200, 1);
                                txt_Gold.text = "1200";
                                txt_Life.text = "1";
                            }
                            break;
                        default:
                            break;
                    }
                }else//50金币，0生命
                {
                    W_UpdateRole(API.user, 50, 0);
                    txt_Gold.text = "50";
                    txt_Life.text = "0";
                }
                break;
            case 8:
                level.level1_1 = API.level.level1_1;
                level.level1_2 = API.level.level1_2;
                level.level1_3 = API.level.level1_3;
                level.level1_4 = API.level.level1_4;
                level.level1_5 = API.level.level1_5;
                level.level1_6 = API.level.level1_6;
                level.level1_7 = API.level.level1_7;
                level.level1_8 = star;
                level.level1_9 = API.level.level1_9;
                level.level1_10 = API.level.level1_10;
                if (star > starSelf)
                {
                    switch (star)
                    {
                        case 1:
                        W_UpdateRole(API.user, 200, 0);
                        txt_Gold.text = "200";
                        txt_Life.text = "0";
                        break;
                        case 2:
                            if (starSelf == 1)
                            {
                                W_UpdateRole(API.user, 500, 0);
                                txt_Gold.text = "500";
                                txt_Life.text = "0";
                            }
                            else
                            {
                                W_UpdateRole(API.user, 700, 0);
                                txt_Gold.text = "700";
                                txt_Life.text = "0";
                            }
                            break;
                        case 3:
                            if (starSelf == 2)
                            {
                                W_UpdateRole(API.user, 500, 1);
                                txt_Gold.text = "500";
                                txt_Life.text = "1";
                            }
                            if (starSelf == 1)
                            {
                                W_UpdateRole(API.user, 1000, 1);
                                txt_Gold.text = "1000";
                                txt_Life.text = "1";
                            }
                            if (starSelf == 0)
                            {
                                W_UpdateRole(API.user, 1200, 1);
                                txt_Gold.text = "1200";
                                txt_Life.text = "1";
                            }
                            break;
                        default:
                            break;
                    }
                }else//50金币，0生命
                {
                    W_UpdateRole(API.user, 50, 0);
                    txt_Gold.text = "50";
                    txt_Life.text = "0";
                }
                break;
            case 9:
                level.level1_1 = API.level.level1_1;
                level.level1_2 = API.level.level1_2;
                level.level1_3 = API.level.level1_3;
                level.level1_4 = API.level.level1_4;
                level.level1_5 = API.level.level1_5;
                level.level1_6 = API.level.level1_6;
                level.level1_7 = API.level.level1_7;
                level.level1_8 = API.level.level1_8;
                level.level1_9 = star;
                level.level1_10 = API.level.level1_10;
                if (star > starSelf)
                {
                    switch (star)
                    {
                        case 1:
                        W_UpdateRole(API.user, 200, 0);
                        txt_Gold.text = "200";
                        txt_Life.text = "0";
                        break;
                        case 2:
                            if (starSelf == 1)
                            {
                                W_UpdateRole(API.user, 500, 0);
                                txt_Gold.text = "500";
                                txt_Life.text = "0";
                            }
                            else
                            {
                                W_UpdateRole(API.user, 700, 0);
                                txt_Gold.text = "700";
                                txt_Life.text = "0";
                            }
                            break;
                        case 3:
                            if (starSelf == 2)
                            {
                                W_UpdateRole(API.user, 500, 1);
                                txt_Gold.text = "500";
                                txt_Life.text = "1";
                            }
                            if (starSelf == 1)
                            {
                                W_UpdateRole(API.user, 1000, 1);
                                txt_Gold.text = "1000";
                                txt_Life.text = "1";
                            }
                            if (starSelf == 0)
                            {
                                W_UpdateRole(API.user, 1200, 1);
                                txt_Gold.text = "1200";
                                txt_Life.text = "1";
                            }
                            break;
                        default:
                            break;
                    }
                }else//50金币，0生命
                {
                    W_UpdateRole(API.user, 50, 0);//50金币，0生命
                    txt_Gold.text = "50";
                    txt_Life.text = "0";
                }
                break;
            case 10:
                level.level1_1 = API.level.level1_1;
                level.level1_2 = API.level.level1_2;
                level.level1_3 = API.level.level1_3;
                level.level1_4 = API.level.level1_4;
                level.level1_5 = API.level.level1_5;
                level.level1_6 = API.level.level1_6;
                level.level1_7 = API.level.level1_7;
                level.level1_8 = API.level.level1_8;
                level.level1_9 = API.level.level1_9;
                level.level1_10 = star;
                if (star > starSelf)
                {
                    switch (star)
                    {
                        case 1:
                        W_UpdateRole(API.user, 200, 0);
                        txt_Gold.text = "200";
                        txt_Life.text = "0";
                        break;
                        case 2:
                            if (starSelf == 1)
                            {
                                W_UpdateRole(API.user, 500, 0);
                                txt_Gold.text = "500";
                                txt_Life.text = "0";
                            }
                            else
                            {
                                W_UpdateRole(API.user, 700, 0);
                                txt_Gold.text = "700";
                                txt_Life.text = "0";
                            }
                            break;
                        case 3:
                            if (starSelf == 2)
                            {
                                W_UpdateRole(API.user, 500, 1);
                                txt_Gold.text = "500";
                                txt_Life.text = "1";
                            }
                            if (starSelf == 1)
                            {
                                W_UpdateRole(API.user, 1000, 1);
                                txt_Gold.text = "1000";
                                txt_Life.text = "1";
                            }
                            if (starSelf == 0)
                            {
                                W_UpdateRole(API.user, 1200, 1);
                                txt_Gold.text = "1200";
                                txt_Life.text = "1";
                            }
                            break;
                        default:
                            break;
                    }
                }else//50金币，0生命
                {
                    W_UpdateRole(API.user, 50, 0);
                    txt_Gold.text = "50";
                    txt_Life.text = "0";
                }
                break;
            default:
                // Any num outside 1 to 10 still builds a record with every slot copied from
                // API.level. That record is then sent below.
                level.level1_1 = API.level.level1_1;
                level.level1_2 = API.level.level1_2;
                level.level1_3 = API.level.level1_3;
                level.level1_4 = API.level.level1_4;
                level.level1_5 = API.level.level1_5;
                level.level1_6 = API.level.level1_6;
                level.level1_7 = API.level.level1_7;
                level.level1_8 = API.level.level1_8;
                level.level1_9 = API.level.level1_9;
                level.level1_10 = API.level.level1_10;
                break;
        }
        
        // Sent on every path, including the default, after any role reward has been sent.
        levelRequest.UpdateLevel(level);
    }
    /// <summary>
    /// Replaying costs one stored life and reloads this same scene. With API.role.Life at 0 or less
    /// the click does nothing.
    /// </summary>
    public void OnAgainClick()
    {
        if (API.role.Life > 0)
        {
            // The life charge is sent before the reload. The reloaded scene's Start then resets
            // the clock, pickups and star state.
            UpdateRole(API.user);
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);//刷新当前场景
        }
    }
    public void OnBackClick()
    {
        // Leaves for Home with no charge and no save. A win's save has already happened in Update
        // before this panel can be used.
        SceneManager.LoadScene((int)Scene.Home);//进入关卡切换场景
    }
    public void OnPauseClick()
    {
        // While paused, Update touches neither timer nor menuTimer, so the clock stays frozen
        // until OnContinueClick.
        API.game = Game.Pause;//游戏暂停
    }
    public void OnContinueClick()
    {
        // Resuming goes through Meum, so the four-second countdown runs again before the clock
        // restarts.
        API.game = Game.Meum;//继续游戏
    }
    public void OnContinueNextClick()
    {
        // Moves to the next build index only from scenes before Game_P_10, and only while the
        // stored role has a life left. Each move costs one life through UpdateRole.
        if (SceneManager.GetActiveScene().buildIndex < (int)Scene.Game_P_10 && API.role.Life > 0)
        {
            UpdateRole(API.user);
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);//进入下一关
        }
    }
}
