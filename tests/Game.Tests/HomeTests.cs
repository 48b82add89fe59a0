/*
 * Drives the home scene through the Play harness. Each test registers a fresh user against a local
 * server and calls HomeManager handlers by name with "send". It then advances time with "wait" and
 * checks UI text, sprites and active flags against the server's stored records. Waits follow sends
 * because a server round trip only shows up on a later frame. Values written straight into
 * API.role or API.level appear after the next short wait, which shows the home screen re-reads
 * them while it runs. Relogin resets the game's statics but keeps saved data, which separates what
 * persists from what belongs to one launch.
 */
using Common;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class HomeTests
    {
        static HomeManager Home => Play.Get<HomeManager>("HomeManager");

        [Fact]
        public void HomeShowsTheRoleEveryFrameTheAnnouncementOnceAndRenameOnlyAfterRegistering()
        {
            // Login asserts it ends on scene 2, so every test starts from the home screen.
            using var play = new Play().Login("gina");
            play.Do("wait 0.02");
            // A new account starts with 20 lives, 0 gold and 0 diamonds, and its name shows both
            // on the home bar and in the personal panel.
            Assert.Equal(("20", "0", "0", "gina", "gina"), (play.Text("Canvas/Home/txtLife"), play.Text("Canvas/Home/txtGold"),
                play.Text("Canvas/Home/txtDiamond"), play.Text("Canvas/Home/userName"), play.Text("Canvas/panelPersonal_Information/userName_P")));
            Assert.True(Play.Find("Canvas/panelAnnouncement").activeSelf);
            Assert.True(Play.Get<Button>("Canvas/panelPersonal_Information/btnRename").interactable);
            Assert.True(Play.Find("Canvas/panel1").activeSelf && Play.Find("Canvas/panel2").activeSelf);
            // These are changed only in the client's API statics, not on the server. So the sprite
            // checks that follow show the screen re-reading them: head 2 gives sprite head2, and a
            // level1_10 value of 3 gives star3.
            API.role.Head = 2;
            API.level.level1_10 = 3;
            play.Do("wait 0.02");
            Assert.Equal("head2", Play.Get<Image>("Canvas/panelPersonal_Information/head_P").sprite.name);
            Assert.Equal("star3", Play.Get<Image>("Canvas/Home/level1_10").sprite.name);
            // Going to the game and back through TimeManager's back button lands on home again. On
            // this second visit the announcement stays hidden and rename is off.
            play.Do("send HomeManager OnSceneToGameClick", "wait 0.04", "send TimeManager OnBackClick", "wait 0.04");
            Assert.Equal(2, Engine.activeScene);
            Assert.False(Play.Find("Canvas/panelAnnouncement").activeSelf);
            Assert.False(Play.Get<Button>("Canvas/panelPersonal_Information/btnRename").interactable);

            // Relogin clears the statics and logs in through the start button instead of
            // registering. Rename stays disabled and panel1 hidden, so both follow the register
            // path only.
            play.Relogin();
            Assert.False(Play.Get<Button>("Canvas/panelPersonal_Information/btnRename").interactable);
            Assert.False(Play.Find("Canvas/panel1").activeSelf);
        }

        [Fact]
        public void EachPanelOpensOverHomeAndClosesBackToIt()
        {
            using var play = new Play().Login("hal");
            // Each pair is a handler stem and the panel it opens. For example ("Set", "panelSet")
            // sends OnSetClick, then OnSetCloseClick. Stem and panel name do not have to match, as
            // HeadPortrait shows.
            var panels = new[] { ("Personal", "panelPersonal"), ("HeadPortrait", "panelPersonal_Information"), ("Set", "panelSet"),
                ("Gift", "panelGift"), ("RankingList", "Panel_RankingList"), ("BackPack", "panelBackpack"), ("Shop", "Panel_Shop"),
                ("m_gameObject", "Panel_SelectAdventurer") };
            foreach (var (name, panel) in panels)
            {
                play.Do("send HomeManager On" + name + "Click");
                // The panel name is the assertion message, so a failure names the pair that broke.
                // Home must be hidden while the panel is open and shown again once it closes.
                Assert.True(Play.Find("Canvas/" + panel).activeSelf, panel);
                Assert.False(Play.Find("Canvas/Home").activeSelf);
                play.Do("send HomeManager On" + name + "CloseClick");
                Assert.False(Play.Find("Canvas/" + panel).activeSelf, panel);
                Assert.True(Play.Find("Canvas/Home").activeSelf);
            }
        }

        [Fact]
        public void SettingsMuteAndUnmuteMusicAndEffectsApart()
        {
            using var play = new Play().Login("ivy");
            // Source 0 is checked against imgBackMusic and source 1 against imgSoundEffect, so
            // their order on GameManager matters.
            var sources = Play.Find("GameManager").GetComponents<AudioSource>();
            // Effects are muted before settings opens, so the panel must read the current mute
            // state on open: sound1 for the playing music, sound0 for the muted effects.
            sources[1].mute = true;
            play.Do("send HomeManager OnSetClick");
            Assert.Equal("sound1", Play.Get<Image>("Canvas/panelSet/imgBackMusic").sprite.name);
            Assert.Equal("sound0", Play.Get<Image>("Canvas/panelSet/imgSoundEffect").sprite.name);
            // Effects are unmuted outside the panel, so the music toggle that follows is shown to
            // flip only source 0 and leave source 1 alone.
            sources[1].mute = false;
            play.Do("send HomeManager OnBackMusicClick");
            Assert.True(sources[0].mute);
            Assert.False(sources[1].mute);
            Assert.Equal("sound0", Play.Get<Image>("Canvas/panelSet/imgBackMusic").sprite.name);
            // The second music click restores music, and the effects click then mutes source 1 and
            // sets its icon to sound0.
            play.Do("send HomeManager OnBackMusicClick", "send HomeManager OnSoundEffectClick");
            Assert.False(sources[0].mute);
            Assert.True(sources[1].mute);
            Assert.Equal("sound0", Play.Get<Image>("Canvas/panelSet/imgSoundEffect").sprite.name);
        }

        [Fact]
        public void RenameTakesOneToThirteenCharactersAndHeadChangesOnTheServer()
        {
            using var play = new Play().Login("jack");
            // An empty name (nothing after the path) and a 14-letter name are each submitted. The
            // server name must stay jack after both, which gives the 1 to 13 length bound.
            play.Do("type Canvas/panelPersonal_Information/userName_Up ", "send HomeManager OnRenameClick", "type Canvas/panelPersonal_Information/userName_Up abcdefghijklmn",
                "send HomeManager OnRenameClick", "wait 0.02");
            // RecordOf reads the server's stored row, so this checks what was saved, not just the
            // UI.
            Assert.Equal("jack", (string)play.server.RecordOf(OperationCode.Role, "jack")["Name"]);
            play.Do("type Canvas/panelPersonal_Information/userName_Up Jackie", "send HomeManager OnRenameClick", "wait 0.04");
            Assert.Equal("Jackie", (string)play.server.RecordOf(OperationCode.Role, "jack")["Name"]);
            Assert.Equal("Jackie", play.Text("Canvas/Home/userName"));
            // The head index is passed as an argument: 4 is stored on the server and the home head
            // sprite becomes head4.
            play.Do("send HomeManager OnHeadClick 4", "wait 0.04");
            Assert.Equal(4, (int)play.server.RecordOf(OperationCode.Role, "jack")["Head"]);
            Assert.Equal("head4", Play.Get<Image>("Canvas/Home/head").sprite.name);
        }

        [Fact]
        public void RankingListsEveryEndlessTimeHighestFirst()
        {
            using var play = new Play().Login("kim");
            // Four extra users with endless times in level1_0 are seeded straight into the server
            // tables. The logged-in user kim has 0.
            foreach (var (name, time) in new[] { ("lee", 12.5), ("max", 30.25), ("ned", 7.0), ("oli", 20.0) })
            {
                // Ids are 100 plus the current user count, so each seeded user gets a distinct id.
                play.server.users[name] = new Common.Model.User { Id = 100 + play.server.users.Count, Username = name };
                var table = play.server.tables[OperationCode.LevelTime];
                // Each row is stored under nextId with a leading 0 and a JSON record.
                // InvariantCulture keeps 12.5 from being written with a comma as decimal
                // separator.
                table.rows[table.nextId++] = (0, LitJson.JsonMapper.ToObject("{\"UserName\":\"" + name + "\",\"level1_0\":" + time.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",\"level1_1\":0,\"level1_2\":0,\"level1_3\":0,\"level1_4\":0,\"level1_5\":0}"));
            }
            // Sending aaa and waiting fills the ranking panel from the server.
            play.Do("send HomeManager aaa", "wait 0.04");
            // Ranks sort by time, highest first: 30.25, 20, 12.5, 7, 0. The top three read plain
            // name|time. Ranks 4 and 5 carry a padded rank number and spacing, so they are matched
            // by pattern. 20.0 and 7.0 print without decimals.
            Assert.Equal("max|30.25", play.Text("Canvas/Panel_RankingList/Rank1"));
            Assert.Equal("oli|20", play.Text("Canvas/Panel_RankingList/Rank2"));
            Assert.Equal("lee|12.5", play.Text("Canvas/Panel_RankingList/Rank3"));
            Assert.Matches(@"^   4 +ned\|7$", play.Text("Canvas/Panel_RankingList/Rank4"));
            Assert.Matches(@"^   5 +kim\|0$", play.Text("Canvas/Panel_RankingList/Rank5"));
            // Only five users exist, so the sixth slot is empty.
            Assert.Equal("", play.Text("Canvas/Panel_RankingList/Rank6"));
        }

        [Fact]
        public void AdventurersAreShownBoughtWithDiamondsOrGoldAndSelected()
        {
            using var play = new Play().Login("pam");
            // The first adventurer is owned from the start. Its btnPlay shows but is disabled, as
            // it is for the currently selected adventurer at the end of this test.
            play.Do("send HomeManager Onm_gameObjectClick", "toggle Canvas/Panel_SelectAdventurer/ToogleGroup/Toggle on", "wait 0.02");
            Assert.True(Play.Find("Canvas/Panel_SelectAdventurer/btnPlay").activeSelf);
            Assert.False(Play.Get<Button>("Canvas/Panel_SelectAdventurer/btnPlay").interactable);

            // Toggle1 is not owned: its description shows, btnDiamondBuy appears and btnPlay
            // hides.
            play.Do("toggle Canvas/Panel_SelectAdventurer/ToogleGroup/Toggle1 on", "wait 0.02");
            Assert.StartsWith("与逍遥", play.Text("Canvas/Panel_SelectAdventurer/txt_Adventurer"));
            Assert.True(Play.Find("Canvas/Panel_SelectAdventurer/btnDiamondBuy").activeSelf);
            Assert.False(Play.Find("Canvas/Panel_SelectAdventurer/btnPlay").activeSelf);
            // With 0 diamonds and 0 gold both buys fail, and Taoyuan stays 0 on the server.
            play.Do("send HomeManager OnDiamondBuyClick", "send HomeManager OnGoldBuyClick", "wait 0.04");
            Assert.Equal(0, (int)play.server.RecordOf(OperationCode.Adventurer, "pam")["Taoyuan"]);

            // With 100 diamonds the buy goes through: Taoyuan becomes 1 and 1 diamond is left, so
            // the price is 99.
            API.role.Diamond = 100;
            play.Do("send HomeManager OnDiamondBuyClick", "wait 0.04");
            Assert.Equal(1, (int)play.server.RecordOf(OperationCode.Adventurer, "pam")["Taoyuan"]);
            Assert.Equal(1, (int)play.server.RecordOf(OperationCode.Role, "pam")["Diamond"]);
            Assert.True(Play.Get<Button>("Canvas/Panel_SelectAdventurer/btnPlay").interactable);

            // Toggle3 is bought with gold. 30000 gold leaves 0, so its price is 30000.
            play.Do("toggle Canvas/Panel_SelectAdventurer/ToogleGroup/Toggle3 on", "wait 0.02");
            API.role.Gold = 30000;
            play.Do("send HomeManager OnGoldBuyClick", "wait 0.04");
            Assert.Equal(1, (int)play.server.RecordOf(OperationCode.Adventurer, "pam")["YanFemale"]);
            Assert.Equal(0, (int)play.server.RecordOf(OperationCode.Role, "pam")["Gold"]);
            // SelectAdventurer makes the shown adventurer current in API.adventurer and disables
            // btnPlay for it.
            play.Do("send HomeManager SelectAdventurer", "wait 0.02");
            Assert.Equal(Adventurer.YanFemale, API.adventurer);
            Assert.False(Play.Get<Button>("Canvas/Panel_SelectAdventurer/btnPlay").interactable);
        }

        /// <summary>
        /// Replaces the Android activity so that any Call on it at once sends UnityMethod a fixed
        /// message. The second shop block shows that this reply is what gets a purchase credited.
        /// </summary>
        class PayingActivity : AndroidJavaObject
        {
            public override void Call(string methodName, params object[] args) => SendToUnity("UnityMethod", "支付成功");
        }

        [Fact]
        public void ShopPaymentsStayUnpaidUnlessATestPaysThenEachTierIsCredited()
        {
            // This run keeps the default activity set by Play.Start, which never calls back.
            // Pay100 then credits nothing on the server or the client.
            using (var play = new Play().Login("quin"))
            {
                play.Do("send HomeManager OnShopClick", "click Canvas/Panel_Shop/Pay100", "wait 0.04");
                Assert.Equal(0, (int)play.server.RecordOf(OperationCode.Role, "quin")["Gold"]);
                Assert.Equal(0, API.role.Diamond);
            }
            using (var play = new Play())
            {
                // Set after construction because the constructor runs Start, which overwrites
                // currentActivity. That is why this Play is built first and logs in afterwards.
                AndroidJavaClass.currentActivity = new PayingActivity();
                play.Login("quin").Do("send HomeManager OnShopClick");
                int gold = 0, diamond = 0;
                // Each tier is money paid, gold and diamonds credited. The same account keeps
                // buying, so totals add up: after Pay1 and Pay6 the server must show 4000 gold and
                // 70 diamonds.
                foreach (var (money, g, d) in new[] { (1, 1000, 10), (6, 3000, 60), (15, 8000, 160), (30, 15000, 300), (50, 30000, 600), (100, 50000, 1200) })
                {
                    play.Do("click Canvas/Panel_Shop/Pay" + money, "wait 0.04");
                    gold += g;
                    diamond += d;
                    var role = play.server.RecordOf(OperationCode.Role, "quin");
                    Assert.Equal((gold, diamond), ((int)role["Gold"], (int)role["Diamond"]));
                }
            }
        }

        [Fact]
        public void PlaySpendsALifeAndLoadsTheModeButNotWithNoLives()
        {
            using var play = new Play().Login("rob");
            // The endless entry loads scene 3 and costs one life, 20 to 19.
            play.Do("send HomeManager OnSceneToGameClick", "wait 0.04");
            Assert.Equal(3, Engine.activeScene);
            Assert.Equal(19, (int)play.server.RecordOf(OperationCode.Role, "rob")["Life"]);
            // Level 10 loads scene 13 (level plus 3) and costs another life, 19 to 18.
            play.Relogin().Do("send HomeManager SceneToGame_P 10", "wait 0.04");
            Assert.Equal(13, Engine.activeScene);
            Assert.Equal(18, (int)play.server.RecordOf(OperationCode.Role, "rob")["Life"]);
            play.Relogin();
            // Lives are zeroed on the client only. With 0 lives neither entry point leaves home
            // (scene 2).
            API.role.Life = 0;
            play.Do("send HomeManager SceneToGame_P 1", "send HomeManager OnSceneToGameClick", "wait 0.04");
            Assert.Equal(2, Engine.activeScene);
        }
    }
}
