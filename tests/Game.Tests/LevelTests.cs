/*
 * Plays numbered levels end to end. Level registers a user and starts a level through
 * HomeManager.SceneToGame_P. Tests then advance time, send input handlers to Player_P, and fake
 * contacts between named objects with "touch" and "hit". Outcomes are checked both in client
 * statics (API.game, API.count, the player's life) and in the server's role and level rows. Most
 * tests wait about 4 s before acting, since the timing test shows the level clock starts about
 * that far in.
 */
using System.Linq;
using Common;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class LevelTests
    {
        /// <summary>
        /// Looked up on each use, so it always finds the player of the level now loaded.
        /// </summary>
        static PlayerControl_P Player => Play.Get<PlayerControl_P>("Player_P");

        /// <summary>
        /// Each call builds a new Play that the caller must dispose. Level n loads scene n + 3.
        /// </summary>
        static Play Level(string name, int level) => new Play().Login(name).Do("send HomeManager SceneToGame_P " + level, "wait 0.04");

        /// <summary>
        /// Reads one field of the server's stored role row as an int.
        /// </summary>
        static int Role(Play play, string name, string field) => (int)play.server.RecordOf(OperationCode.Role, name)[field];

        [Fact]
        public void TheLevelShowsItsNameAndEarnedStarsAndFailsWhenTheClockRunsOut()
        {
            using var play = new Play().Login("ann");
            // Set before entering, so the level must read earned stars on load: two star sprites
            // and an empty third.
            API.level.level1_3 = 2;
            play.Do("send HomeManager SceneToGame_P 3", "wait 0.04");
            Assert.Equal(6, Engine.activeScene);
            Assert.Equal("第1-3关", play.Text("Canvas/textNum"));
            Assert.Equal(("star", "star"), (Play.Get<Image>("Canvas/image1").sprite.name, Play.Get<Image>("Canvas/image2").sprite.name));
            Assert.Null(Play.Get<Image>("Canvas/image3").sprite);
            // At 4.5 s the four clock digits read 0259, that is 2:59 left of a 3-minute clock.
            play.Do("wait 4.5");
            Assert.Equal("0259", play.Text("Canvas/text") + play.Text("Canvas/text1") + play.Text("Canvas/text2") + play.Text("Canvas/text3"));
            // The game is still running at 183.8 s and has failed at 184.1 s, so time-out falls
            // between, about 180 s after the clock starts.
            play.Do("wait 179.3");
            Assert.Equal(Game.Game, API.game);
            play.Do("wait 0.3");
            Assert.Equal(Game.Fail, API.game);
            Assert.True(Play.Find("Canvas/endPanel").activeSelf);
            Assert.Equal("Death", Play.Get<Animator>("Player_P/Idle").current);
            // Resurrecting with 15 diamonds leaves the server's diamond count at 0.
            API.role.Diamond = 15;
            play.Do("send TimeManager_P OnResurrectionClick", "wait 0.04");
            Assert.Equal(0, Role(play, "ann", "Diamond"));
        }

        [Fact]
        public void AttackStopsThePlayerAndShootsAmmoThatLeavesAHitEffectOnACactus()
        {
            // Two attacks in a row leave exactly one Ammo in the scene, as Single checks.
            using var play = Level("bea", 1).Do("wait 4.1", "send Player_P OnAttack", "send Player_P OnAttack", "wait 0.04");
            Assert.Equal("Attack", Play.Get<Animator>("Player_P/Idle").current);
            Assert.True(Play.Find("Player_P/ammoEffect").activeSelf);
            var ammo = Play.Find("Ammo");
            Assert.NotNull(ammo);
            Assert.Single(Engine.SceneObjects(), o => o.name == "Ammo");
            // Move input during the attack leaves x velocity at 0, so the attack holds the player
            // still.
            play.Do("send Player_P OnMove 1 0", "wait 0.1");
            Assert.Equal(0, Play.Get<Rigidbody>("Player_P").velocity.x, 3);
            // After another 0.5 s the ammo is gone, the muzzle effect is off and the player moves
            // again.
            play.Do("wait 0.5");
            Assert.Null(Play.Find("Ammo"));
            Assert.False(Play.Find("Player_P/ammoEffect").activeSelf);
            Assert.True(Play.Get<Rigidbody>("Player_P").velocity.x > 0);

            play.Do("send Player_P OnAttack", "wait 0.04");
            // Velocity is sampled just after the attack and must be the same 0.2 s later while the
            // attack still plays.
            float running = Play.Get<Rigidbody>("Player_P").velocity.x;
            play.Do("wait 0.2");
            Assert.Equal("Attack", Play.Get<Animator>("Player_P/Idle").current);
            Assert.True(Play.Find("Player_P/ammoEffect").activeSelf);
            Assert.Equal(running, Play.Get<Rigidbody>("Player_P").velocity.x, 3);
            // Ammo touching a Cactus is removed and leaves a HitEffect. The effect is gone 0.6 s
            // later and the player is back to IsRun.
            play.Do("touch Ammo Cactus", "wait 0.02");
            Assert.Null(Play.Find("Ammo"));
            Assert.NotNull(Play.Find("HitEffect"));
            play.Do("wait 0.6");
            Assert.Null(Play.Find("HitEffect"));
            Assert.Equal("IsRun", Play.Get<Animator>("Player_P/Idle").current);
        }

        [Fact]
        public void EnemiesWalkTurnAttackAndDieFromAmmoHitsWithAGuard()
        {
            using var play = Level("cy", 2).Do("wait 1");
            // After 1 s the cactus is 1.3 right of x = 3, compared to one decimal place.
            Assert.Equal(3 + 1.3f, Play.Find("Cactus").transform.position.x, 1);
            // Touching a Right marker turns an enemy: a second later the cactus is back near 3,
            // and the mummy is near 5 with |rotation.y| of 1, that is turned 180 degrees about y.
            play.Do("touch Cactus Right", "touch Mummy Right", "wait 1");
            Assert.Equal(3, Play.Find("Cactus").transform.position.x, 1);
            Assert.Equal(1, System.Math.Abs(Play.Find("Mummy").transform.rotation.y), 3);
            Assert.Equal(5, Play.Find("Mummy").transform.position.x, 1);

            float x = Play.Find("Scorpion").transform.position.x;
            // An Attack marker makes the scorpion play Attack, stay in place and spawn a Sting.
            play.Do("touch Scorpion Attack", "wait 0.2");
            Assert.Equal("Attack", Play.Get<Animator>("Scorpion").current);
            Assert.Equal(x, Play.Find("Scorpion").transform.position.x, 3);
            Assert.NotNull(Play.Find("Sting"));

            // The cactus survives two touches right after one shot and dies to the next shot 0.8 s
            // later, which takes API.count to 1.
            play.Do("wait 4", "send Player_P OnAttack", "wait 0.04", "touch Cactus Ammo", "touch Cactus Ammo", "wait 0.02");
            Assert.NotNull(Play.Find("Cactus"));
            play.Do("wait 0.8", "send Player_P OnAttack", "wait 0.04", "touch Cactus Ammo", "wait 0.04");
            Assert.Null(Play.Find("Cactus"));
            Assert.Equal(1, API.count);
            // One shot: wait, attack, then touch the scorpion with the new ammo.
            string[] shot = { "wait 0.3", "send Player_P OnAttack", "wait 0.04", "touch Scorpion Ammo" };
            // Three shots, then seven more at 0.4 s gaps, and the scorpion survives all ten. The
            // eleventh kills it and API.count reaches 2.
            play.Do(shot).Do("wait 0.8").Do(shot).Do(shot).Do("wait 0.4");
            for (int i = 0; i < 7; i++)
                play.Do(shot).Do("wait 0.4");
            Assert.NotNull(Play.Find("Scorpion"));
            play.Do(shot).Do("wait 0.04");
            Assert.Null(Play.Find("Scorpion"));
            Assert.Equal(2, API.count);
        }

        [Fact]
        public void EnemiesDartsAndStabsCostLivesInWindowsAndStonesAndDartsVanish()
        {
            // Mummy and Sting touched together leave 2 lives.
            using var play = Level("dee", 3).Do("wait 4.1", "touch Player_P Mummy", "touch Player_P Sting", "wait 0.04");
            Assert.Equal(2, Player.life);
            // A Stab hit 1.5 s later, during an attack, leaves 1 life, shown as sprite life1.
            play.Do("wait 1.5", "send Player_P OnAttack", "wait 0.5", "hit Player_P Stab", "wait 0.04");
            Assert.Equal(1, Player.life);
            Assert.Equal("life1", Play.Get<Image>("Canvas/sprite2").sprite.name);
            int darts = Play.Find("DartsSpawn").transform.childCount;
            // Right after the stab a dart touch leaves life at 1, yet the dart is still removed
            // from DartsSpawn.
            play.Do("touch Player_P DartsSpawn/Dart", "wait 0.04");
            Assert.Equal(1, Player.life);
            Assert.Equal(darts - 1, Play.Find("DartsSpawn").transform.childCount);
            int stones = Play.Find("StoneSpawn").transform.childCount;
            // A stone touching Generate is removed from StoneSpawn.
            play.Do("touch StoneSpawn/Stone Generate", "wait 0.04");
            Assert.Equal(stones - 1, Play.Find("StoneSpawn").transform.childCount);
            // Touching Stabs fails the game with a life still left.
            play.Do("touch Player_P Stabs", "wait 0.04");
            Assert.Equal(Game.Fail, API.game);

            // With 0 diamonds resurrection keeps the game failed. With 10 it resumes at 3 lives
            // and the server shows 0 diamonds.
            play.Do("send TimeManager_P OnResurrectionClick", "wait 0.04");
            Assert.Equal(Game.Fail, API.game);
            API.role.Diamond = 10;
            play.Do("send TimeManager_P OnResurrectionClick", "wait 0.04");
            Assert.Equal(Game.Game, API.game);
            Assert.Equal(3, Player.life);
            Assert.Equal(0, Role(play, "dee", "Diamond"));
        }

        [Fact]
        public void WinningGivesStarsAndTheRewardOnceAndKeepsTheBest()
        {
            // One Stab hit, then a win: one star, 200 gold and no life bonus. The level row gets 1
            // and the role gets 200 gold.
            using var play = Level("eli", 1).Do("wait 4.1", "hit Player_P Stab", "wait 2.1", "touch Player_P Win", "wait 0.5");
            Assert.True(Play.Find("Canvas/panelWin").activeSelf);
            Assert.True(Play.Find("Canvas/panelWin/star1").activeSelf);
            Assert.False(Play.Find("Canvas/panelWin/star2").activeSelf);
            Assert.Equal(("200", "0"), (play.Text("Canvas/panelWin/txt_Gold"), play.Text("Canvas/panelWin/txt_Life")));
            Assert.Equal(1, (int)play.server.RecordOf(OperationCode.Level, "eli")["level1_1"]);
            Assert.Equal(200, Role(play, "eli", "Gold"));

            // Playing again costs a life: 20, minus one to enter, minus one to retry, is 18.
            play.Do("send TimeManager_P OnAgainClick", "wait 4.1");
            Assert.Equal(18, Role(play, "eli", "Life"));
            // Enemies are found by their move component and kept by name, since Find is done by
            // name.
            var enemies = Engine.SceneObjects().Where(o => o.GetComponent<CactusMove>() != null || o.GetComponent<MummyMove>() != null
                || o.GetComponent<ScorpionMove>() != null).Select(o => o.name).ToList();
            Assert.Equal(13, enemies.Count);
            // Ten rounds, each shooting every enemy still present. Names whose object is gone are
            // skipped.
            for (int round = 0; round < 10; round++)
                foreach (var enemy in enemies.Where(e => Play.Find(e) != null).ToList())
                    play.Do("wait 0.8", "send Player_P OnAttack", "wait 0.04", "touch " + enemy + " Ammo");
            // All 13 killed without a hit gives three stars, 1000 gold and 1 life. The server then
            // holds 3 stars, 1200 gold (200 + 1000) and 19 lives (18 + 1).
            play.Do("wait 0.04", "touch Player_P Win", "wait 0.5");
            Assert.Equal(13, API.count);
            Assert.True(Play.Find("Canvas/panelWin/star3").activeSelf);
            Assert.Equal(("1000", "1"), (play.Text("Canvas/panelWin/txt_Gold"), play.Text("Canvas/panelWin/txt_Life")));
            Assert.Equal(3, (int)play.server.RecordOf(OperationCode.Level, "eli")["level1_1"]);
            Assert.Equal((1200, 19), (Role(play, "eli", "Gold"), Role(play, "eli", "Life")));

            // A repeat win that kills nothing pays 50 gold (1200 + 50 = 1250) and keeps the stored
            // 3 stars as the best.
            play.Do("send TimeManager_P OnAgainClick", "wait 4.1", "touch Player_P Win", "wait 0.5");
            Assert.Equal("50", play.Text("Canvas/panelWin/txt_Gold"));
            Assert.Equal(3, (int)play.server.RecordOf(OperationCode.Level, "eli")["level1_1"]);
            Assert.Equal(1250, Role(play, "eli", "Gold"));
        }

        [Fact]
        public void ContinueNextSpendsALifeAndStopsAtTheLastLevel()
        {
            // Winning level 9 and continuing loads level 10 in scene 13. Lives go 20, minus one to
            // enter, minus one to continue, to 18.
            using var play = Level("fin", 9).Do("wait 4.1", "touch Player_P Win", "wait 0.1", "send TimeManager_P OnContinueNextClick", "wait 0.04");
            Assert.Equal(13, Engine.activeScene);
            Assert.Equal("第1-10关", play.Text("Canvas/textNum"));
            Assert.Equal(18, Role(play, "fin", "Life"));
            // On level 10, continue stays on scene 13 and the game stays in Win.
            play.Do("wait 4.1", "touch Player_P Win", "wait 0.1", "send TimeManager_P OnContinueNextClick", "wait 0.04");
            Assert.Equal(13, Engine.activeScene);
            Assert.Equal(Game.Win, API.game);
        }
    }
}
