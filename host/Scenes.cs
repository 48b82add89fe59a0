// The scenes' builders: each makes in code the objects a scene of the game holds, with the names,
// tags, OpCodes and references its scripts look up, and placeholder sprites, clips and texts.
using System.Linq;
using System.Reflection;
using Common;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Ten level scenes, 4 through 13, share one builder, so every level gets the same layout.
        /// </summary>
        public static void Register(GameHost host)
        {
            // The lambda reads host.server when scene 0 is built, not at registration, so the
            // address in effect at Load is the one used.
            Engine.AddScene(0, () => One(host.server));
            Engine.AddScene(1, Logo);
            Engine.AddScene(2, Home);
            Engine.AddScene(3, Endless);
            for (int level = 4; level <= 13; level++)
                Engine.AddScene(level, Level);
        }

        static GameObject Obj(string name, Transform parent = null, bool active = true)
        {
            // Objects start active unless asked otherwise. Panels the scripts open later are made
            // with active false.
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent);
            go.SetActive(active);
            return go;
        }

        /// <summary>
        /// Each widget gets its own child object, so the scripts and the host's commands can find
        /// it by name.
        /// </summary>
        static T Ui<T>(string name, Transform parent) where T : Component, new() => Obj(name, parent).AddComponent<T>();

        static T Request<T>(GameObject go, OperationCode code) where T : Request, new()
        {
            var request = go.AddComponent<T>();
            // PhotonEngine.AddRequest files a request under OpCode, so the code must be set before
            // that happens. A second request with the same code replaces the first there.
            request.OpCode = code;
            return request;
        }

        /// <summary>Puts the widgets a script fills for one panel inside that panel, to show and hide with it.</summary>
        static void Into(GameObject panel, params Component[] widgets)
        {
            // Only reparents: the widgets keep their names and components.
            foreach (var w in widgets) w.transform.SetParent(panel.transform);
        }

        /// <summary>An object with a collider, for the host's touch and hit commands.</summary>
        static GameObject Body(string name, Transform parent, string tag, float x = 0, float y = 0)
        {
            var go = Obj(name, parent);
            go.tag = tag;
            go.AddComponent<BoxCollider>();
            // z stays 0, so every body lies in one plane. Position is set after parenting, so x
            // and y are world coordinates, not offsets from the parent.
            go.transform.position = new Vector3(x, y, 0);
            return go;
        }

        static Sprite Placeholder(string name) => new Sprite { name = name };

        static Sprite[] Placeholders(string name, int count) => Enumerable.Range(0, count).Select(i => Placeholder(name + i)).ToArray();

        /// <summary>
        /// 44100 samples a second, mono: Clip(name, 60) holds 2,646,000 samples, one minute of
        /// sound.
        /// </summary>
        static AudioClip Clip(string name, int seconds) => AudioClip.Create(name, 44100 * seconds, 1, 44100, false);

        /// <summary>Fills the component's unset public fields of UI types with new child objects named after the fields (GameObjects start hidden).</summary>
        static void Fill(Component c, Transform parent)
        {
            // Only fields still null are filled, so references set by hand before Fill survive.
            // Call Fill after those assignments. Fields of any other type, such as arrays or
            // scripts, stay null.
            foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.GetValue(c) == null))
            {
                // GameObject fields get a hidden object named after the field, for example
                // panelEnd, which the script can show later.
                if (f.FieldType == typeof(GameObject)) f.SetValue(c, Obj(f.Name, parent, false));
                else if (f.FieldType.Namespace == "UnityEngine.UI") f.SetValue(c, Obj(f.Name, parent).AddComponent(f.FieldType));
                else if (f.FieldType == typeof(Sprite)) f.SetValue(c, Placeholder(f.Name));
                else if (f.FieldType == typeof(AudioClip)) f.SetValue(c, Clip(f.Name, 1));
            }
        }

        // 0 "One": the GameManager that lives through every scene.
        static void One(string server)
        {
            var manager = Obj("GameManager");
            // PhotonEngine connects to this address in its Start, and its Awake keeps GameManager
            // alive across scene loads.
            manager.AddComponent<PhotonEngine>().serverAddress = server;
            var exitPanel = Obj("ExitPanel");
            exitPanel.AddComponent<ExitEvent>();
            Ui<Button>("Determine", exitPanel.transform);
            Ui<Button>("Cancel", exitPanel.transform);
            // Exit holds the panel, with its Determine and Cancel buttons, as a prefab.
            manager.AddComponent<Exit>().exitPanel = Engine.Prefab(exitPanel);
            manager.AddComponent<AudioSource>();
            manager.AddComponent<AudioSource>();
            // The three tracks run 60, 90 and 120 seconds, that is 2,646,000, 3,969,000 and
            // 5,292,000 samples at 44100 Hz.
            manager.AddComponent<AudioManager>().clips = new[] { Clip("Music0", 60), Clip("Music1", 90), Clip("Music2", 120) };
        }

        // 1 "Logo": logo, login, register, forgotten password, loading.
        static void Logo()
        {
            // Four requests share one object. PhotonEngine routes each reply to the one filed
            // under its OperationCode.
            var events = Obj("EventManager");
            var logoManager = events.AddComponent<LogoManager>();
            // Kept in locals so that RegisterPanel below gets references to the level, level-time
            // and adventurer requests.
            var levelRequest = Request<LevelRequest>(events, OperationCode.Level);
            var levelTimeRequest = Request<LevelTimeRequest>(events, OperationCode.LevelTime);
            var adventurerRequest = Request<AdventurerRequest>(events, OperationCode.Adventurer);
            Request<VersionRequest>(events, OperationCode.Version);
            var versionPanel = Obj("VersionPanel");
            versionPanel.AddComponent<VersionEvent>();
            Ui<Button>("Button", versionPanel.transform);
            // Version holds the version panel, with its single Button, as a prefab.
            events.AddComponent<Version>().versionPanel = Engine.Prefab(versionPanel);

            var canvas = Obj("Canvas").transform;
            logoManager.logo = Obj("Logo", canvas);
            Ui<Image>("LogoImage", logoManager.logo.transform).color = new Color(1, 1, 1, 0);
            logoManager.home = Obj("Home", canvas);
            var home = logoManager.home.transform;
            logoManager.btnVisitor = Ui<Button>("BtnVisitor", home).gameObject;
            logoManager.btnLogin = Ui<Button>("BtnLogin", home).gameObject;
            logoManager.btnRegedit = Ui<Button>("BtnRegedit", home).gameObject;
            logoManager.btnStart = Ui<Button>("BtnStart", home).gameObject;
            logoManager.toggle = Ui<Toggle>("Toggle", home);
            logoManager.toggle.isOn = true;
            logoManager.text = Ui<Text>("Agreement", home);
            logoManager.txt = new TextAsset("用户协议");
            logoManager.loading = Obj("Loading", canvas);
            var loading = logoManager.loading.transform;
            // The loading bar is an Image whose fillAmount starts at 0, empty.
            logoManager.slider = Ui<Image>("Slider", loading);
            logoManager.slider.fillAmount = 0;
            logoManager.blue = Obj("Blue", loading);
            // Green starts hidden while Blue shows.
            logoManager.green = Obj("Green", loading, false);
            // Ten sprites named digit0 to digit9, so index i holds digit i.
            logoManager.sprites = Placeholders("digit", 10);
            // Runs after the fields above are set, so only LogoManager's remaining fields get new
            // objects under Loading.
            Fill(logoManager, loading);

            var roleObject = Obj("RolePanel", canvas);
            var rolePanel = roleObject.AddComponent<RolePanel>();
            // RoleRequest goes on the same object as RolePanel because its Start finds the panel
            // with GetComponent. On any other object it gets null and skips the panel.
            Request<RoleRequest>(roleObject, OperationCode.Role);
            rolePanel.logoManager = logoManager;
            // RolePanel and LogoManager point at each other. Both links are set by hand.
            logoManager.rolePanel = rolePanel;

            // The login, register and forget panels start hidden, and each carries its own
            // request.
            var loginObject = Obj("LoginPanel", canvas, false);
            var loginPanel = loginObject.AddComponent<LoginPanel>();
            Request<LoginRequest>(loginObject, OperationCode.Login);
            loginPanel.logoManager = logoManager;
            loginPanel.rolePanel = rolePanel;
            Fill(loginPanel, loginObject.transform);

            var registerObject = Obj("RegisterPanel", canvas, false);
            var registerPanel = registerObject.AddComponent<RegisterPanel>();
            Request<RegisterRequest>(registerObject, OperationCode.Register);
            // Relies on Fill for LoginPanel having run just above, since nothing else here sets
            // usernameIF and passwordIF.
            registerPanel.loginUsernameIF = loginPanel.usernameIF;
            registerPanel.loginPasswordIF = loginPanel.passwordIF;
            registerPanel.logoManager = logoManager;
            registerPanel.btnVisitor = logoManager.btnVisitor;
            registerPanel.btnLogin = logoManager.btnLogin;
            registerPanel.rolePanel = rolePanel;
            registerPanel.levelRequest = levelRequest;
            registerPanel.levelTimeRequest = levelTimeRequest;
            registerPanel.adventurerRequest = adventurerRequest;
            // This is the login panel's GameObject, not its LoginPanel component.
            registerPanel.loginPanel = loginObject;
            Fill(registerPanel, registerObject.transform);

            var forgetObject = Obj("ForgetPanel", canvas, false);
            var forgetPanel = forgetObject.AddComponent<ForgetPanel>();
            Request<ForgetRequest>(forgetObject, OperationCode.Forget);
            forgetPanel.loginPanel = loginObject;
            forgetPanel.logoManager = logoManager;
            Fill(forgetPanel, forgetObject.transform);
        }

        // 2 "Home": the role, its panels, ranking, adventurers, shop, and the ways into the game.
        static void Home()
        {
            var managerObject = Obj("HomeManager");
            var manager = managerObject.AddComponent<HomeManager>();
            // There is no RolePanel on this object, so this RoleRequest's replies only update
            // API.role.
            Request<RoleRequest>(managerObject, OperationCode.Role);
            var levelTimeRequest = Request<LevelTimeRequest>(managerObject, OperationCode.LevelTime);
            Request<AdventurerRequest>(managerObject, OperationCode.Adventurer);
            var alipay = managerObject.AddComponent<AlipayUI>();
            manager.sprites = Placeholders("star", 4);
            manager.headSprites = Placeholders("head", 6);
            manager.backMusicSprites = Placeholders("sound", 2);

            var canvas = Obj("Canvas").transform;
            manager.home = Obj("Home", canvas);
            manager.panelRankingList = Obj("Panel_RankingList", canvas, false);
            // 200 Text rows named Rank1 to Rank200, made under the ranking panel and handed to the
            // level-time request.
            levelTimeRequest.texts = Enumerable.Range(1, 200).Select(i => Ui<Text>("Rank" + i, manager.panelRankingList.transform)).ToArray();
            manager.panelShop = Obj("Panel_Shop", canvas, false);
            // Six amounts: 1, 6, 15, 30, 50 and 100. For example, 6 gets the title "6元".
            alipay.payInfos = new[] { 1, 6, 15, 30, 50, 100 }.Select(m => new PayInfo { money = m, title = m + "元" }).ToList();
            // One Button per amount, Pay1 to Pay100, made in payInfos order, so buttons[i] matches
            // payInfos[i].
            alipay.buttons = alipay.payInfos.Select(p => Ui<Button>("Pay" + p.money, manager.panelShop.transform)).ToList();
            manager.panelSelectAdventurer = Obj("Panel_SelectAdventurer", canvas, false);
            var select = manager.panelSelectAdventurer.transform;
            var group = Ui<ToggleGroup>("ToogleGroup", select);
            // The four toggles share one group. The first, Toggle, is turned on just below.
            foreach (var name in new[] { "Toggle", "Toggle1", "Toggle2", "Toggle3" })
                Ui<Toggle>(name, group.transform).group = group;
            group.transform.GetChild(0).GetComponent<Toggle>().isOn = true;
            manager.btnPlay = Ui<Button>("btnPlay", select);
            manager.btnDiamondBuy = Obj("btnDiamondBuy", select);
            manager.btnGoldBuy = Obj("btnGoldBuy", select);
            manager.txt_Adventurer = Ui<Text>("txt_Adventurer", select);
            // Fill puts every remaining panel, hidden, under Home. The loop below moves eight of
            // them up to Canvas, so they no longer hide along with Home.
            Fill(manager, manager.home.transform);
            foreach (var panel in new[] { manager.panelPersonal, manager.panelPersonal_Information, manager.panelBackpack, manager.panelSet,
                manager.panelGift, manager.panelAnnouncement, manager.panel1, manager.panel2 })
                panel.transform.SetParent(canvas);
            // Runs after Fill has made these widgets under Home, and moves them into the panels
            // that contain them.
            Into(manager.panelSet, manager.imgBackMusic, manager.imgSoundEffect);
            Into(manager.panelPersonal_Information, manager.userName_P, manager.head_P, manager.userName_Up, manager.btnRename);
        }

        /// <summary>The player: tag Player, a body, its animated model "Idle" and a foot that touches the ground.</summary>
        static GameObject Player(string name)
        {
            // The body stands at y 1 and the foot at world y 0.5, half a unit below it.
            var player = Body(name, null, "Player", 0, 1);
            player.AddComponent<Rigidbody>();
            Obj("Idle", player.transform).AddComponent<Animator>();
            Body("Foot", player.transform, "Untagged", 0, 0.5f);
            return player;
        }

        /// <summary>The adventurers' models under the player, hidden until the scene's manager shows the chosen one.</summary>
        static GameObject[] Models(GameObject player) =>
            new[] { "Happy", "Taoyuan", "ColdFront", "YanFemale" }.Select(n => Obj(n, player.transform, false)).ToArray();

        static Camera MainCamera()
        {
            var camera = Obj("Main Camera");
            camera.tag = "MainCamera";
            // The camera sits at (0, 3, -10), in front of the z = 0 plane where the bodies stand.
            camera.transform.position = new Vector3(0, 3, -10);
            return camera.AddComponent<Camera>();
        }

        /// <summary>A section of the climb: spikes that sink and rise, and a trigger that spawns the next section above.</summary>
        static GameObject Section(string name)
        {
            var section = Obj(name);
            // The spawn trigger sits 10 units up and the stab at (2, 5), both in world coordinates
            // at build time.
            Body("Spawn", section.transform, "Untagged", 0, 10).AddComponent<SimpleSpawn>();
            var stab = Obj("Stab", section.transform);
            stab.tag = "Stab";
            stab.transform.position = new Vector3(2, 5, 0);
            stab.AddComponent<CapsuleCollider>();
            stab.AddComponent<StabMove>();
            return section;
        }

        // 3 "Game": the endless climb.
        static void Endless()
        {
            // Ten section prefabs, Simple_0 to Simple_9, are registered as named resources.
            for (int i = 0; i < 10; i++)
                Engine.AddResource("Simple_" + i, Engine.Prefab(Section("Simple_" + i)));
            var player = Player("Player");
            var control = player.AddComponent<PlayerControl>();
            // JumpCountRes goes on the Foot child, found by name under the player.
            player.transform.Find("Foot").gameObject.AddComponent<JumpCountRes>();
            control.sprites = Placeholders("life", 2);
            control.effect_WuDi = Obj("effect_WuDi", player.transform, false);
            // models[0] to models[3] are Happy, Taoyuan, ColdFront and YanFemale, the order the
            // tuple below assigns to happy, taoyuan, coldFront and yanFemale.
            var models = Models(player);

            var managerObject = Obj("TimeManager");
            var manager = managerObject.AddComponent<TimeManager>();
            Request<RoleRequest>(managerObject, OperationCode.Role);
            Request<LevelTimeRequest>(managerObject, OperationCode.LevelTime);
            (manager.happy, manager.taoyuan, manager.coldFront, manager.yanFemale) = (models[0], models[1], models[2], models[3]);
            // Countdown sprites in order: 3, 2, 1, GO.
            manager.sprites = new[] { Placeholder("3"), Placeholder("2"), Placeholder("1"), Placeholder("GO") };
            var canvas = Obj("Canvas").transform;
            Fill(manager, canvas);
            // Both Fill calls create children of the same canvas, so a field name found on both
            // scripts would give two objects of that name.
            Fill(control, canvas);
            // Runs after Fill, so panelEnd and the three texts exist. They move into panelEnd and
            // hide with it.
            Into(manager.panelEnd, manager.endText, manager.txtGold, manager.txt_Resurrection);

            MainCamera().gameObject.AddComponent<CamerFollow>().target = player.transform;
            Obj("BackGround").AddComponent<BackGround>();
            Obj("MediumBackGround").AddComponent<MediumBackGround>();
            var back = Obj("BackFollow");
            back.transform.position = new Vector3(0, 5, 5);
            back.AddComponent<BackFollow>().target = player.transform;
            Body("Ground", null, "Untagged", 0, 0);
            var stabs = Body("Stabs", null, "Stabs", 0, -5);
            // The Stabs body starts 5 below the ground, with gravity off so that it does not fall.
            stabs.AddComponent<Rigidbody>().useGravity = false;
            stabs.AddComponent<StabsMove>();

            // The first section is built in place rather than from the prefabs. It also gets a
            // sideways stab and a dart spawner.
            var section = Section("Simple");
            var stabX = Obj("StabX", section.transform);
            stabX.tag = "Stab";
            stabX.transform.position = new Vector3(-3, 3, 0);
            // Rotated 90 degrees about z, so the capsule lies sideways.
            stabX.transform.rotation = Quaternion.Euler(0, 0, 90);
            stabX.AddComponent<CapsuleCollider>();
            stabX.AddComponent<StabMoveX>();
            var dart = Body("Dart", null, "Darts");
            dart.AddComponent<DartsMove>().vector = Vector3.right;
            var spawn = Obj("DartsSpawn", section.transform);
            spawn.transform.position = new Vector3(-5, 7, 0);
            // The dart template stays in the scene at the origin moving right, and the spawner
            // gets a prefab of it.
            spawn.AddComponent<DartsSpawn>().m_gameObject = Engine.Prefab(dart);
        }

        // 4..13 "Game_P_1".."Game_P_10": the levels.
        static void Level()
        {
            // Same player shape as in Endless, but with the _P scripts and an extra hidden ammo
            // effect.
            var player = Player("Player_P");
            var control = player.AddComponent<PlayerControl_P>();
            player.transform.Find("Foot").gameObject.AddComponent<JumpCountRes_P>();
            control.sprites = Placeholders("life", 2);
            control.effect_WuDi = Obj("effect_WuDi", player.transform, false);
            control.ammoEffect = Obj("ammoEffect", player.transform, false);
            var models = Models(player);

            var effect = Obj("HitEffect");
            effect.AddComponent<ParticleSystem>().duration = 0.5f;
            effect.AddComponent<AutoDestructParticleSystem>();
            var ammo = Body("Ammo", null, "Ammo");
            // Player ammo and the scorpion's sting below share one hit-effect prefab, which lasts
            // 0.5 seconds.
            ammo.AddComponent<AmmoMove>().effect = Engine.Prefab(effect);
            ammo.AddComponent<AmmoDestroy>();
            var idle = player.transform.Find("Idle");
            var attack = idle.gameObject.AddComponent<AttackEvent>();
            // Shots start from AmmoSpawn, a child of the Idle model.
            attack.ammoSpawn = Obj("AmmoSpawn", idle).transform;
            attack.ammo = Engine.Prefab(ammo);

            var managerObject = Obj("TimeManager_P");
            var manager = managerObject.AddComponent<TimeManager_P>();
            // With no RolePanel here, role replies only set API.role.
            Request<LevelRequest>(managerObject, OperationCode.Level);
            Request<RoleRequest>(managerObject, OperationCode.Role);
            (manager.happy, manager.taoyuan, manager.coldFront, manager.yanFemale) = (models[0], models[1], models[2], models[3]);
            manager.sprites = new[] { Placeholder("3"), Placeholder("2"), Placeholder("1"), Placeholder("GO") };
            manager.sprite = Placeholder("star");
            var canvas = Obj("Canvas").transform;
            Fill(manager, canvas);
            Fill(control, canvas);
            Into(manager.endPanel, manager.txt_Resurrection);
            // After Fill, the stars and win texts move into PlayerControl_P's win panel, so they
            // show and hide with it.
            Into(control.panelWin, manager.star1.transform, manager.star2.transform, manager.star3.transform,
                manager.starText1.transform, manager.starText2.transform, manager.starText3.transform, manager.txt_Gold, manager.txt_Life);
            MainCamera().gameObject.AddComponent<CamerFollow_P>().target = player.transform;

            // Left and right bounds stand at x -10 and x 10.
            Body("Left", null, "Left", -10);
            Body("Right", null, "Right", 10);
            Body("Cactus", null, "Cactus", 3).AddComponent<CactusMove>();
            Body("Mummy", null, "Enemy", 5).AddComponent<MummyMove>();
            // With these, thirteen enemies that die from ammo: the third star takes 13 kills.
            for (int i = 1; i <= 5; i++)
            {
                // i from 1 to 5 puts cacti at x -1.8 to -9 and mummies at -0.8 to -8, alternating
                // left of the origin inside the left bound.
                Body("Cactus" + i, null, "Cactus", -1.8f * i).AddComponent<CactusMove>();
                Body("Mummy" + i, null, "Enemy", 1 - 1.8f * i).AddComponent<MummyMove>();
            }
            var scorpion = Body("Scorpion", null, "Enemy", 7);
            var scorpionAnimator = scorpion.AddComponent<Animator>();
            // The scorpion's animator starts in its Run state.
            scorpionAnimator.defaultState = "Run";
            scorpion.AddComponent<ScorpionMove>().anim = scorpionAnimator;
            var sting = Body("Sting", null, "Enemy");
            sting.AddComponent<AmmoMove>().effect = Engine.Prefab(effect);
            var shoot = scorpion.AddComponent<AttackEvent1>();
            // Stings start from the scorpion's own position.
            shoot.ammoSpawn = scorpion.transform;
            shoot.ammo = Engine.Prefab(sting);
            // Tagged markers lie along x: Attack at 8, Stab at 12, Stabs at 14 and Win at 20.
            // Generate sits at y -1.
            Body("Attack", null, "Attack", 8);
            Body("Stab", null, "Stab", 12);
            Body("Stabs", null, "Stabs", 14);
            Body("Generate", null, "Generate", 0, -1);
            Body("Win", null, "Win", 20);
            var stone = Body("Stone", null, "Untagged");
            stone.AddComponent<Rigidbody>();
            stone.AddComponent<StoneMove>();
            var stones = Obj("StoneSpawn");
            stones.transform.position = new Vector3(15, 10, 0);
            // Stones spawn from (15, 10), above the course. The template stone has a Rigidbody.
            stones.AddComponent<StoneSpawn>().stone = Engine.Prefab(stone);
            var dart = Body("Dart", null, "Darts");
            // Darts in the levels fly left from x 18, while the endless ones fly right.
            dart.AddComponent<DartsMove_P>().vector = Vector3.left;
            var darts = Obj("DartsSpawn");
            darts.transform.position = new Vector3(18, 1, 0);
            darts.AddComponent<DartsSpawn>().m_gameObject = Engine.Prefab(dart);
        }
    }
}
