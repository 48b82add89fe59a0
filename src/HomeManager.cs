/*
 * Runs the home screen. Every frame it redraws life, gold, diamonds, name, head portrait and the
 * ten level badges from the shared API state, and while the adventurer panel is open it refreshes
 * that panel from the selected toggle. Buttons swap the home view with one panel at a time, toggle
 * music and effect muting, rename, change the portrait, buy adventurers and enter game scenes.
 * Each player change builds a new Role or Adventurer from the cached API values with one field
 * altered and hands it to RoleRequest or AdventurerRequest. API.role is not altered here, so the
 * screen shows a change only once API.role is replaced.
 */
using System.Collections;
using System.Collections.Generic;
using Common;
using Common.Model;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HomeManager : MonoBehaviour
{
    /// <summary>
    /// Level badge sprites; each value in API.level is used as an index into this array.
    /// </summary>
    public Sprite[] sprites;
    /// <summary>
    /// Portrait sprites indexed by API.role.Head.
    /// </summary>
    public Sprite[] headSprites;
    /// <summary>
    /// Toggle icons shared by music and effects: index 0 is shown when muted, index 1 when playing.
    /// </summary>
    public Sprite[] backMusicSprites;
    public GameObject panel1;
    public GameObject panel2;

    public Button btnRename;

    public GameObject home;
    public GameObject panelPersonal;
    public GameObject panelPersonal_Information;
    public GameObject panelBackpack;
    public GameObject panelSet;
    public GameObject panelGift;
    public GameObject panelRankingList;
    public GameObject panelShop;
    public GameObject panelSelectAdventurer;
    public GameObject panelAnnouncement;

    public Button btnPlay;
    public GameObject btnDiamondBuy;
    public GameObject btnGoldBuy;


    public Text txtLife;
    public Text txtGold;
    public Text txtDiamond;
    public Text userName;
    public Text userName_P;

    public Image level1_1;
    public Image level1_2;
    public Image level1_3;
    public Image level1_4;
    public Image level1_5;
    public Image level1_6;
    public Image level1_7;
    public Image level1_8;
    public Image level1_9;
    public Image level1_10;


    public InputField userName_Up;

    public Image head;
    public Image head_P;
    public Text txt_Adventurer;

    public Image imgBackMusic;
    public Image imgSoundEffect;


    RoleRequest roleRequest;
    LevelTimeRequest levelTimeRequest;
    AdventurerRequest adventurerRequest;


    /// <summary>
    /// Set by ShowPlay from the toggled adventurer (0 to 3) and read by BuyAdventurer to decide
    /// which ownership flag to set.
    /// </summary>
    int adventurerIndex;

    AudioSource soundEffect;
    AudioSource backMusic;

    /// <summary>
    /// Both start as true regardless of the sources' actual mute state; OnSetClick redraws the
    /// icons from the real state.
    /// </summary>
    bool ISBackMusic = true;
    bool ISSoundEffect = true;

    void Awake()
    {
        // Reads the sources AudioManager assigns in its Start, so that Start must already have run
        // on the GameManager object.
        soundEffect = GameObject.Find("GameManager").GetComponent<AudioManager>().soundEffect;
        backMusic = GameObject.Find("GameManager").GetComponent<AudioManager>().backMusic;
        levelTimeRequest = GetComponent<LevelTimeRequest>();
        roleRequest = GetComponent<RoleRequest>();
        adventurerRequest = GetComponent<AdventurerRequest>();

        // The announcement opens only on the first home visit of the run, since the shared flag is
        // cleared here.
        if (API.showAnnouncement == true)
        {
            panelAnnouncement.SetActive(true);
            API.showAnnouncement = false;
        }
        // Renaming and its two panels are available only when API.rename is set, which the guest
        // registration path does.
        btnRename.interactable = API.rename;
        panel1.SetActive(API.rename);
        panel2.SetActive(API.rename);
    }

    void Update()
    {
        // Redrawing every frame keeps the screen in step with whatever API.role and API.level hold
        // at the time.
        Show();

        // The adventurer panel is refreshed each frame only while it is open.
        if (panelSelectAdventurer.activeSelf == true)
        {
            ShowPlay();
        }
    }

    public void aaa()
    {
        // Asks LevelTimeRequest for all level time records; that component handles the result.
        levelTimeRequest.GetLevelTimeAll();
    }

    public void OnBackMusicClick()
    {
        // Example: starting from true, the first click sets false, shows sprite 0 and mutes the
        // music.
        ISBackMusic = !ISBackMusic;
        if (ISBackMusic == true)
        {
            imgBackMusic.sprite = backMusicSprites[1];
            backMusic.mute = false;
        }
        else
        {
            imgBackMusic.sprite = backMusicSprites[0];
            backMusic.mute = true;
        }

    }

    public void OnSoundEffectClick()
    {
        // Uses the same icon pair as the music toggle, and mutes only the effects source.
        ISSoundEffect = !ISSoundEffect;
        if (ISSoundEffect==true)
        {
            imgSoundEffect.sprite = backMusicSprites[1];
            
            soundEffect.mute = false;
        }
        else
        {
            imgSoundEffect.sprite = backMusicSprites[0];
            soundEffect.mute = true;
        }
    }

    public void OnSceneToGameClick()
    {
         // Entering a game needs at least one life; the role is sent with one life removed before
         // the scene loads.
         if(API.role.Life>0)
        {
            UpdateRole(API.user);
           
            SceneManager.LoadScene((int)Scene.Game);
        }
    }


    void UpdateRoleDiamond(Common.Model.User user, int diamond)
    {
        // Role rebuilt from the cached values with diamonds reduced; the caller checks the
        // balance. Example: 150 diamonds and a cost of 99 sends 51.
        Role role = new Role();
        role.Id = API.role.Id;
        role.Life = API.role.Life;
        role.Gold = API.role.Gold;
        role.Diamond = API.role.Diamond - diamond;
        role.User = user;
        role.Name = API.role.Name;
        role.Head = API.role.Head;
        roleRequest.UpdateRole(role);
    }

    void UpdateRoleGold(Common.Model.User user, int gold)
    {
        // Same as UpdateRoleDiamond but for gold; example: 45000 gold minus a cost of 30000 sends
        // 15000.
        Role role = new Role();
        role.Id = API.role.Id;
        role.Life = API.role.Life;
        role.Gold = API.role.Gold - gold;
        role.Diamond = API.role.Diamond;
        role.User = user;
        role.Name = API.role.Name;
        role.Head = API.role.Head;
        roleRequest.UpdateRole(role);
    }

    void UpdateRole(Common.Model.User user)
    {
        // Spends one life for entering a game; callers check that Life is above zero first.
        Role role = new Role();
        role.Id = API.role.Id;
        role.Life = API.role.Life-1;
        role.Gold = API.role.Gold;
        role.Diamond = API.role.Diamond;
        role.User = user;
        role.Name = API.role.Name;
        role.Head = API.role.Head;
        roleRequest.UpdateRole(role);
    }

    public void OnHeadClick(int num)
    {

        // num becomes the portrait index that Show uses on headSprites, so it must be a valid
        // index there.
        Role role = new Role();
        role.Id = API.role.Id;
        role.Life = API.role.Life;
        role.Gold = API.role.Gold;
        role.Diamond = API.role.Diamond;
        role.User = API.user;
        role.Name = API.role.Name;
        role.Head = num;
        roleRequest.UpdateRole(role);
    }

    public void OnRenameClick()
    {
        // Accepts a name of 1 to 13 characters; the Length check and the empty-string check both
        // reject an empty field.
        if (userName_Up.text.Length != 0 && userName_Up.text.Length <= 13 && userName_Up.text != string.Empty)
        {
            UpdateRoleName(API.user, userName_Up.text);
        }
    }

    void UpdateRoleName(Common.Model.User user, string text)
    {
        // Only the name differs from the cached role.
        Role role = new Role();
        role.Id = API.role.Id;
        role.Life = API.role.Life;
        role.Gold = API.role.Gold;
        role.Diamond = API.role.Diamond;
        role.User = user;
        role.Name = text;
        role.Head = API.role.Head;
        roleRequest.UpdateRole(role);
    }

    public void Onm_gameObjectClick()
    {
        // Each open/close pair below hides home while its panel is shown and reverses that on
        // close.
        home.SetActive(false);
        panelSelectAdventurer.SetActive(true);
    }

    public void Onm_gameObjectCloseClick()
    {
        home.SetActive(true);
        panelSelectAdventurer.SetActive(false);
    }

    public void OnPersonalClick()
    {
        home.SetActive(false);
        panelPersonal.SetActive(true);
    }
    public void OnPersonalCloseClick()
    {
        home.SetActive(true);
        panelPersonal.SetActive(false);
    }

    public void OnSetClick()
    {
        home.SetActive(false);
        panelSet.SetActive(true);

        // Icons follow each source's actual mute state rather than the toggle flags.
        if (soundEffect.mute==true)
        {
            imgSoundEffect.sprite = backMusicSprites[0];
        }
        else
        {
            imgSoundEffect.sprite = backMusicSprites[1];
        }
        if (backMusic.mute==true)
        {
            imgBackMusic.sprite = backMusicSprites[0];
        }
        else
        {
            imgBackMusic.sprite = backMusicSprites[1];
        }

    }
    public void OnSetCloseClick()
    {
        home.SetActive(true);
        panelSet.SetActive(false);
    }

    public void OnHeadPortraitClick()
    {
        home.SetActive(false);
        panelPersonal_Information.SetActive(true);
    }
    public void OnHeadPortraitCloseClick()
    {
        home.SetActive(true);
        panelPersonal_Information.SetActive(false);
    }

    public void OnGiftClick()
    {
        home.SetActive(false);
        panelGift.SetActive(true);
    }
    public void OnGiftCloseClick()
    {
        home.SetActive(true);
        panelGift.SetActive(false);
    }

    public void OnRankingListClick()
    {
        home.SetActive(false);
        panelRankingList.SetActive(true);
    }
    public void OnRankingListCloseClick()
    {
        home.SetActive(true);
        panelRankingList.SetActive(false);
    }

    public void OnBackPackClick()
    {
        home.SetActive(false);
        panelBackpack.SetActive(true);
    }
    public void OnBackPackCloseClick()
    {
        home.SetActive(true);
        panelBackpack.SetActive(false);
    }

    public void OnShopClick()
    {
        home.SetActive(false);
        panelShop.SetActive(true);
    }
    public void OnShopCloseClick()
    {
        home.SetActive(true);
        panelShop.SetActive(false);
    }

    public void SceneToGame_P(int num)
    {
        // The life is deducted before the scene is chosen; num 1 to 10 selects Game_P_1 to
        // Game_P_10, and any other value loads nothing.
        if (API.role.Life > 0)
        {
            UpdateRole(API.user);
            switch (num)
            {
                case 1: SceneManager.LoadScene((int)Scene.Game_P_1); break;
                case 2: SceneManager.LoadScene((int)Scene.Game_P_2); break;
                case 3: SceneManager.LoadScene((int)Scene.Game_P_3); break;
                case 4: SceneManager.LoadScene((int)Scene.Game_P_4); break;
                case 5: SceneManager.LoadScene((int)Scene.Game_P_5); break;
                case 6: SceneManager.LoadScene((int)Scene.Game_P_6); break;
                case 7: SceneManager.LoadScene((int)Scene.Game_P_7); break;
                case 8: SceneManager.LoadScene((int)Scene.Game_P_8); break;
                case 9: SceneManager.LoadScene((int)Scene.Game_P_9); break;
                case 10: SceneManager.LoadScene((int)Scene.Game_P_10); break;
                default: break;
            }
        }

    }

    public void SelectAdventurer()
    {
        // ActiveToggles yields the toggles that are on; the first one decides the choice and the
        // loop stops after it.
        IEnumerable<Toggle> toggles = GameObject.Find("Canvas/Panel_SelectAdventurer/ToogleGroup").GetComponent<ToggleGroup>().ActiveToggles();
        foreach (var t in toggles)
        {
            if (t.isOn)
            {
                // Toggle, Toggle1, Toggle2 and Toggle3 map in order to Happy, Taoyuan, ColdFront
                // and YanFemale; any other name leaves API.adventurer unchanged.
                switch (t.name)
                {
                    case "Toggle":
                        API.adventurer = Adventurer.Happy;
                        break;
                    case "Toggle1":
                        API.adventurer = Adventurer.Taoyuan;
                        break;
                    case "Toggle2":
                        API.adventurer = Adventurer.ColdFront;
                        break;
                    case "Toggle3":
                        API.adventurer = Adventurer.YanFemale;
                        break;
                }
                break;
            }
        }
    }

    /// <summary>
    /// Called every frame while the selection panel is open; it reads the toggled adventurer, shows
    /// its description, and chooses between the buy buttons and the play button.
    /// </summary>
    public void ShowPlay()
    {
        IEnumerable<Toggle> toggles = GameObject.Find("Canvas/Panel_SelectAdventurer/ToogleGroup").GetComponent<ToggleGroup>().ActiveToggles();
        foreach (var t in toggles)
        {
            if (t.isOn)
            {
                switch (t.name)
                {
                    case "Toggle":
                        adventurerIndex = 0;
                        txt_Adventurer.text = "出生在末世的少年，自幼父母失踪，为人豪爽，极富正义感，生存能力极强，为寻找父母踪迹，踏上冒险之路,经过历练，最终成为一代王者。";
                        // The first adventurer has no ownership check, so its buy buttons are
                        // always hidden.
                        btnDiamondBuy.SetActive(false);
                        btnGoldBuy.SetActive(false);

                        btnPlay.gameObject.SetActive(true);

                        // Play stays non-interactable when the toggled adventurer is already the
                        // selected one.
                        if (API.adventurer == Adventurer.Happy)
                        {
                            btnPlay.interactable = false;
                        }
                        else
                        {
                            btnPlay.interactable = true;
                        }
                        break;
                    case "Toggle1":
                        adventurerIndex = 1;
                        txt_Adventurer.text = "与逍遥一起长的伙伴，逍遥的红粉知已，世家千金，自幼博览群书，逍遥的智囊，同逍遥一起踏上冒险之旅，多年后成为武道学院的创始人。";
                        // An ownership value of 0 shows the buy buttons and hides play; any other
                        // value counts as owned.
                        if (API.ownedAdventurers.Taoyuan == 0)
                        {
                            btnDiamondBuy.SetActive(true);
                            btnGoldBuy.SetActive(true);
                            btnPlay.gameObject.SetActive(false);
                        }
                        else
                        {
                            btnDiamondBuy.SetActive(false);
                            btnGoldBuy.SetActive(false);
                            btnPlay.gameObject.SetActive(true);
                            if (API.adventurer == Adventurer.Taoyuan)
                            {
                                btnPlay.interactable = false;
                            }
                            else
                            {
                                btnPlay.interactable = true;
                            }
                        }
                        break;
                    case "Toggle2":
                        adventurerIndex = 2;
                        txt_Adventurer.text = "人如其名，为人冷淡，剑术十分厉害，一直独自冒险，被逍遥热情感染，加入队伍，身份一直是谜，以剑入道，成就不在逍遥之下，徒弟问天。";
                        if (API.ownedAdventurers.ColdFront == 0)
                        {
                            btnDiamondBuy.SetActive(true);
                            btnGoldBuy.SetActive(true);
                            btnPlay.gameObject.SetActive(false);
                        }
                        else
                        {
                            btnDiamondBuy.SetActive(false);
                            btnGoldBuy.SetActive(false);
                            btnPlay.gameObject.SetActive(true);
                            if (API.adventurer == Adventurer.ColdFront)
                            {
                                btnPlay.interactable = false;
                            }
                            else
                            {
                                btnPlay.interactable = true;
                            }
                        }

                        break;
                    case "Toggle3":
                        adventurerIndex = 3;
                        txt_Adventurer.text = "失忆的女孩，身材火辣，为人热情，对冷锋有好感，特别喜欢红色衣服和物品，队伍中的开心果，多年后因阻止家族和人类的战争使用禁术而亡。";
                        if (API.ownedAdventurers.YanFemale == 0)
                        {
                            btnDiamondBuy.SetActive(true);
                            btnGoldBuy.SetActive(true);
                            btnPlay.gameObject.SetActive(false);
                        }
                        else
                        {
                            btnDiamondBuy.SetActive(false);
                            btnGoldBuy.SetActive(false);
                            btnPlay.gameObject.SetActive(true);

                            if (API.adventurer == Adventurer.YanFemale)
                            {
                                btnPlay.interactable = false;
                            }
                            else
                            {
                                btnPlay.interactable = true;
                            }
                        }
                        break;
                    default:
                        break;
                }
                break;
            }
        }
    }

    public void OnDiamondBuyClick()
    {
        // Costs 99 diamonds for whichever adventurer is toggled; nothing happens below that
        // balance.
        if(API.role.Diamond >= 99)
        {
            // The role update and the adventurer update are separate requests sent back to back.
            UpdateRoleDiamond(API.user,99);
            BuyAdventurer(API.user);
            // Buttons switch to the owned layout right away, though ShowPlay redraws them the next
            // frame from API.ownedAdventurers.
            btnDiamondBuy.SetActive(false);
            btnGoldBuy.SetActive(false);
            btnPlay.gameObject.SetActive(true);
        }
    }

    public void OnGoldBuyClick()
    {
        // Costs 30000 gold; with less, the click does nothing.
        if(API.role.Gold >= 30000)
        {
            UpdateRoleGold(API.user,30000);
            BuyAdventurer(API.user);
            btnDiamondBuy.SetActive(false);
            btnGoldBuy.SetActive(false);
            btnPlay.gameObject.SetActive(true);
        }
    }


    void BuyAdventurer(Common.Model.User user)
    {
        // Copies Id and Happy from the cached ownership record and sets only the toggled
        // adventurer's flag to 1, keeping the other two. Example: adventurerIndex 2 sends
        // ColdFront = 1 with Taoyuan and YanFemale unchanged.
        Common.Model.Adventurer  adventurer= new Common.Model.Adventurer();
        adventurer.Id = API.ownedAdventurers.Id;
        adventurer.User = user;
        adventurer.Happy = API.ownedAdventurers.Happy;
        switch (adventurerIndex)
        {
            case 1:
                adventurer.Taoyuan = 1;
                adventurer.ColdFront = API.ownedAdventurers.ColdFront;
                adventurer.YanFemale = API.ownedAdventurers.YanFemale;
                break;
            case 2:
                adventurer.Taoyuan = API.ownedAdventurers.Taoyuan;
                adventurer.ColdFront = 1;
                adventurer.YanFemale = API.ownedAdventurers.YanFemale;
                break;
            case 3:
                adventurer.Taoyuan = API.ownedAdventurers.Taoyuan;
                adventurer.ColdFront = API.ownedAdventurers.ColdFront;
                adventurer.YanFemale = 1;
                break;
            default:
                break;
        }
        adventurerRequest.UpdateAdventurer(adventurer);
    }


  

    public void Show()
    {
        // Every value here is read from the shared API state, so API.role and API.level must be
        // loaded before the home scene updates.
        txtLife.text = API.role.Life.ToString();
        txtGold.text = API.role.Gold.ToString();
        txtDiamond.text = API.role.Diamond.ToString();
        userName.text = API.role.Name.ToString();
        userName_P.text = API.role.Name.ToString();

        head.sprite = headSprites[API.role.Head];
        head_P.sprite = headSprites[API.role.Head];

        // Each level value picks a badge sprite, so it must be a valid index into sprites.
        level1_1.sprite = sprites[API.level.level1_1];
        level1_2.sprite = sprites[API.level.level1_2];
        level1_3.sprite = sprites[API.level.level1_3];
        level1_4.sprite = sprites[API.level.level1_4];
        level1_5.sprite = sprites[API.level.level1_5];
        level1_6.sprite = sprites[API.level.level1_6];
        level1_7.sprite = sprites[API.level.level1_7];
        level1_8.sprite = sprites[API.level.level1_8];
        level1_9.sprite = sprites[API.level.level1_9];
        level1_10.sprite = sprites[API.level.level1_10];
    }
}
