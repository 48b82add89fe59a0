/*
 * Plays the endless level and checks the player, scene objects, Canvas UI, API state and server
 * records. Most tests start through Endless, which logs a user in and sends OnSceneToGameClick to
 * HomeManager. Player, Body and Anim look the player's component, Rigidbody and current Animator
 * state up again on each read, so they track the live scene. The level opens with a 3, 2, 1, GO
 * image sequence, one second per image. That is why the movement and pause tests wait 4.1 s before
 * acting, and why times on the clock run about 4 s behind the total waited.
 */
using Common;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class EndlessTests
    {
        static PlayerControl Player => Play.Get<PlayerControl>("Player");
        static Rigidbody Body => Play.Get<Rigidbody>("Player");
        static string Anim => Play.Get<Animator>("Player/Idle").current;

        /// <summary>
        /// Login and Do both return the Play, so callers chain further commands onto what Endless
        /// returns.
        /// </summary>
        static Play Endless(string name) => new Play().Login(name).Do("send HomeManager OnSceneToGameClick", "wait 0.04");

        [Fact]
        public void TheChosenModelShowsThenTheCountdownThenTheClock()
        {
            using var play = new Play().Login("ada");
            // API.adventurer is set before entering, so the Player shows the ColdFront model and
            // hides Happy. The countdown image then steps through 3, 2, 1 and GO one second apart,
            // and after that API.game is Game.Game.
            API.adventurer = Adventurer.ColdFront;
            play.Do("send HomeManager OnSceneToGameClick", "wait 0.04");
            Assert.True(Play.Find("Player/ColdFront").activeSelf);
            Assert.False(Play.Find("Player/Happy").activeSelf);
            var image = Play.Get<Image>("Canvas/image");
            foreach (var sprite in new[] { "3", "2", "1", "GO" })
            {
                Assert.Equal(sprite, image.sprite.name);
                play.Do("wait 1");
            }
            Assert.Equal(Game.Game, API.game);
            // The clock is four digit texts, m m : s s. After the 4.04 s countdown, the further
            // 65.1 s reads 01:05, so the clock counts from when play begins.
            play.Do("wait 65.1");
            Assert.Equal("01:05", play.Text("Canvas/text") + play.Text("Canvas/text1") + ":" + play.Text("Canvas/text2") + play.Text("Canvas/text3"));
        }

        [Fact]
        public void MovesTurnAndRunAndJumpsAreDoubleUntilTheFootLands()
        {
            // Moving left gives a negative x velocity, plays IsRun and turns the player 180° about
            // y. That is a rotation whose y is 1 in size (half-angle 90°, sin 1, cos 0). Moving
            // right turns y back to 0, and OnMoveEnd returns to Idle.
            using var play = Endless("ben").Do("wait 4.1", "send Player OnMove -1 0", "wait 0.1");
            Assert.True(Body.velocity.x < 0);
            Assert.Equal(1, System.Math.Abs(Play.Find("Player").transform.rotation.y), 3);
            Assert.Equal("IsRun", Anim);
            play.Do("send Player OnMoveEnd", "send Player OnMove 1 0", "wait 0.1");
            Assert.Equal(0, Play.Find("Player").transform.rotation.y, 3);
            play.Do("send Player OnMoveEnd");
            Assert.Equal("Idle", Anim);

            // The first jump adds 13 to the vertical velocity and plays a one-shot sound, and the
            // second adds half of that, 6.5. A third adds nothing, and touching Player/Foot to
            // Ground restores the full 13.
            float vy = Body.velocity.y;
            play.Do("send Player OnJump");
            Assert.Equal(vy + 13, Body.velocity.y, 3);
            Assert.Equal("Jump", Anim);
            Assert.NotNull(Play.Find("GameManager").GetComponent<AudioManager>().soundEffect.lastOneShot);
            vy = Body.velocity.y;
            play.Do("send Player OnJump");
            Assert.Equal(vy + 6.5f, Body.velocity.y, 3);
            vy = Body.velocity.y;
            play.Do("send Player OnJump");
            Assert.Equal(vy, Body.velocity.y, 3);
            play.Do("touch Player/Foot Ground", "send Player OnJump");
            Assert.Equal(vy + 13, Body.velocity.y, 3);
        }

        [Fact]
        public void CameraBackgroundsAndMusicFollowThePlay()
        {
            using var play = Endless("cal");
            var camera = Play.Find("Main Camera").transform;
            var player = Play.Find("Player").transform;
            // After 1 s the camera sits at x 0, above the player and below y 3. The GameManager's
            // first AudioSource plays Music0.
            play.Do("wait 1");
            Assert.True(camera.position.y < 3 && camera.position.y > player.position.y);
            Assert.Equal(0, camera.position.x, 3);
            Assert.True(Play.Find("BackFollow").transform.position.y < 5);
            var music = Play.Find("GameManager").GetComponents<AudioSource>()[0];
            Assert.Equal("Music0", music.clip.name);
            // CamerFollow is disabled so the camera stays at y 31. Within 0.04 s BackGround rises
            // above 100 and MediumBackGround above 170.
            Play.Find("Main Camera").transform.position = new Vector3(0, 31, -10);
            camera.GetComponent<CamerFollow>().enabled = false;
            play.Do("wait 0.04");
            Assert.True(Play.Find("BackGround").transform.position.y > 100);
            Assert.True(Play.Find("MediumBackGround").transform.position.y > 170);
            // After 60 s more, music is still playing, from a clip in AudioManager.clips that need
            // not be Music0.
            play.Do("wait 60");
            Assert.True(music.isPlaying);
            Assert.Contains(Play.Find("GameManager").GetComponent<AudioManager>().clips, c => c == music.clip);
        }

        [Fact]
        public void HitsCostALifeOncePerWindowAndTheRisingSpikesTakeAll()
        {
            // A stab and a dart in the same 0.1 s cost a single life, leaving 2 and the life1
            // sprite, and turn on effect_WuDi. A new stab hit 2 s later costs another life.
            using var play = Endless("dan").Do("wait 0.1", "hit Player Simple/Stab", "touch Player Simple/DartsSpawn/Dart", "wait 0.1");
            Assert.Equal(2, Player.life);
            Assert.Equal("life1", Play.Get<Image>("Canvas/sprite3").sprite.name);
            Assert.True(Play.Find("Player/effect_WuDi").activeSelf);
            play.Do("wait 2", "hit Player Simple/Stab");
            Assert.Equal(1, Player.life);

            // Stabs is still at y -5 about 11.2 s in and has begun rising by about 14.2 s.
            // Touching StabX destroys that object. Stabs touching the Player takes all remaining
            // lives at once, failing the game with the Death animation.
            var stabs = Play.Find("Stabs").transform;
            play.Do("wait 9");
            Assert.Equal(-5, stabs.position.y, 2);
            play.Do("wait 3");
            Assert.True(stabs.position.y > -5);
            play.Do("touch Stabs Simple/StabX", "wait 0.02");
            Assert.Null(Play.Find("Simple/StabX"));
            play.Do("wait 2", "touch Stabs Player", "wait 0.04");
            Assert.Equal(0, Player.life);
            Assert.Equal(Game.Fail, API.game);
            Assert.Equal("Death", Anim);
        }

        [Fact]
        public void SectionsSpawnOnceSpikesCycleAndDartsFlyAndVanish()
        {
            // Two touches of Simple/Spawn by the player give one Simple_ section, placed at y 55.
            using var play = Endless("eve").Do("touch Simple/Spawn Player", "touch Simple/Spawn Player", "wait 0.02");
            var spawned = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(Engine.SceneObjects(), o => o.name.StartsWith("Simple_")));
            Assert.Single(spawned);
            Assert.Equal(55, spawned[0].transform.position.y, 3);

            // From 0.06 s the colliders cycle. They are off at 3.16 s and have moved at least
            // 0.667 from y 5 (Stab) and x -3 (StabX) by 6.66 s. They are on again by 9.76 s and
            // back at or past those positions by 12.26 s.
            var stab = Play.Get<CapsuleCollider>("Simple/Stab");
            var stabX = Play.Get<CapsuleCollider>("Simple/StabX");
            play.Do("wait 3.1");
            Assert.False(stab.enabled);
            Assert.False(stabX.enabled);
            play.Do("wait 3.5");
            Assert.True(stab.transform.position.y <= 5 - 0.667f);
            Assert.True(stabX.transform.position.x >= -3 + 0.667f);
            play.Do("wait 3.1");
            Assert.True(stab.enabled);
            Assert.True(stabX.enabled);
            play.Do("wait 2.5");
            Assert.True(stab.transform.position.y >= 5);
            Assert.True(stabX.transform.position.x <= -3);

            // On a fresh start the saved user enters the game again. There a dart starts at x -5
            // and moves right within 0.6 s. A second dart exists under DartsSpawn 4 s later, and a
            // dart touching Ground is removed.
            play.Start();
            play.Do("wait 2.1", "send EventManager OnButton", "wait 2.5", "send HomeManager OnSceneToGameClick", "wait 0.5");
            var dart = Play.Find("Simple/DartsSpawn/Dart").transform;
            Assert.Equal(-5, dart.position.x, 3);
            play.Do("wait 0.6");
            Assert.True(dart.position.x > -5);
            play.Do("wait 4");
            Assert.Equal(2, Play.Find("Simple/DartsSpawn").transform.childCount);
            play.Do("touch Simple/DartsSpawn/Dart Ground", "wait 0.02");
            Assert.Equal(1, Play.Find("Simple/DartsSpawn").transform.childCount);
        }

        [Fact]
        public void DeathShowsTimeAndGoldSavesTheBestOnceAndOffersResurrection()
        {
            // Dying at 34.04 s shows an 8 resurrection count, a time starting with 30 (34 minus
            // the 4 s countdown) and 10 gold. One second later the server holds 30 as the best
            // time and 10 gold.
            using var play = Endless("fox").Do("wait 34", "touch Stabs Player", "wait 0.1");
            Assert.Equal("(8)", play.Text("Canvas/panelEnd/txt_Resurrection"));
            Assert.StartsWith("30", play.Text("Canvas/panelEnd/endText"));
            Assert.Equal("10", play.Text("Canvas/panelEnd/txtGold"));
            Assert.True(Play.Find("Canvas/panelEnd").activeSelf);
            play.Do("wait 1");
            Assert.Equal(30, (double)play.server.RecordOf(OperationCode.LevelTime, "fox")["level1_0"], 0);
            Assert.Equal(10, (int)play.server.RecordOf(OperationCode.Role, "fox")["Gold"]);

            // With no diamonds, resurrection is refused. With 25 it costs 10, leaving 15 on the
            // server, and resumes with 3 lives. The Stabs touch right after it leaves those lives
            // at 3.
            play.Do("send TimeManager OnResurrectionClick", "wait 0.1");
            Assert.Equal(Game.Fail, API.game);
            API.role.Diamond = 25;
            play.Do("send TimeManager OnResurrectionClick", "wait 0.1");
            Assert.Equal(Game.Game, API.game);
            Assert.Equal(3, Player.life);
            Assert.Equal(15, (int)play.server.RecordOf(OperationCode.Role, "fox")["Diamond"]);
            play.Do("touch Stabs Player", "wait 0.1");
            Assert.Equal(3, Player.life);
            // The client's best is raised to 1000, above this run, and after the next death the
            // server keeps 1000. Gold grows by the amount shown on the end panel.
            API.levelTime.level1_0 = 1000;
            play.Do("wait 5", "touch Stabs Player", "wait 0.1");
            Assert.Equal(Game.Fail, API.game);
            play.Do("wait 1");
            Assert.Equal(1000, (double)play.server.RecordOf(OperationCode.LevelTime, "fox")["level1_0"], 0);
            Assert.Equal(10 + int.Parse(play.Text("Canvas/panelEnd/txtGold")), (int)play.server.RecordOf(OperationCode.Role, "fox")["Gold"]);
            // One more resurrection takes diamonds from 15 to 5. Later clicks with 5 diamonds are
            // refused, so the game stays failed. The 5.1 s waits outlast the time after a
            // resurrection during which Stabs did not cost lives.
            play.Do("send TimeManager OnResurrectionClick", "wait 5.1", "touch Stabs Player", "wait 0.1", "send TimeManager OnResurrectionClick", "wait 5.1", "touch Stabs Player", "wait 0.1", "send TimeManager OnResurrectionClick");
            Assert.Equal(Game.Fail, API.game);
            Assert.Equal(5, (int)play.server.RecordOf(OperationCode.Role, "fox")["Diamond"]);
            // 9.1 s after the last death, which is past the 8 count shown at death, the game
            // returns to scene 2.
            play.Do("wait 9");
            Assert.Equal(2, Engine.activeScene);
        }

        [Fact]
        public void AgainSpendsALifeBackGoesHomeAndPauseResumesThroughTheCountdown()
        {
            // Pausing shows panelPause. Continuing hides it and sets API.game to Meum, and 4 s
            // later the game is running again.
            using var play = Endless("gus").Do("wait 4.1", "send TimeManager OnPauseClick", "wait 0.1");
            Assert.True(Play.Find("Canvas/panelPause").activeSelf);
            float y = Play.Find("Player").transform.position.y;
            play.Do("send TimeManager OnContinueClick", "wait 0.1");
            Assert.False(Play.Find("Canvas/panelPause").activeSelf);
            Assert.Equal(Game.Meum, API.game);
            play.Do("wait 4");
            Assert.Equal(Game.Game, API.game);

            // Again loads scene 3 and restarts the countdown at 3. The server's Life is 18, two
            // below a new role's 20, after the first entry and Again. Back returns to scene 2.
            play.Do("send TimeManager OnAgainClick", "wait 0.04");
            Assert.Equal(3, Engine.activeScene);
            Assert.Equal(18, (int)play.server.RecordOf(OperationCode.Role, "gus")["Life"]);
            Assert.Equal("3", Play.Get<Image>("Canvas/image").sprite.name);
            play.Do("send TimeManager OnBackClick", "wait 0.04");
            Assert.Equal(2, Engine.activeScene);
        }
    }
}
