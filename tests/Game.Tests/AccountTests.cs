/*
 * Runs the start scene through scripted Play sessions and checks the outcome. Each test creates a
 * Play, drives it with text commands passed to Do (waits, key presses, clicks, typing, activating
 * objects, toggles and sent messages), then asserts on scene objects, on play.server's users and
 * records, on user.json in play.data and on the static API fields. Each test disposes its Play
 * sessions through using. play.Start() runs the start scene again over the same data folder and
 * server. That is how a user.json written earlier changes what Home shows. Waits add up: 0.1 + 1.4
 * s falls inside the logo fade, and 2.1 s is past it, when the Home buttons show.
 */
using System.IO;
using Common;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class AccountTests
    {
        [Fact]
        public void StartShowsLogoThenLoginAndRegisterOrOnlyStartWithSavedUser()
        {
            // After 0.1 s the game is in scene 1 with a GameManager. The screen auto-rotates with
            // portrait off and landscape-left on.
            using var play = new Play();
            play.Do("wait 0.1");
            Assert.Equal(1, Engine.activeScene);
            Assert.NotNull(Play.Find("GameManager"));
            Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);
            Assert.False(Screen.autorotateToPortrait);
            Assert.True(Screen.autorotateToLandscapeLeft);
            // At 1.5 s in all, the logo alpha lies between 0.2 and 0.3 and Home is still hidden.
            // By 2.1 s Home shows Login and Register but not Start, since no user.json has been
            // written yet.
            play.Do("wait 1.4");
            Assert.InRange(Play.Get<UnityEngine.UI.Image>("Canvas/Logo/LogoImage").color.a, 0.2f, 0.3f);
            Assert.False(Play.Find("Canvas/Home").activeSelf);
            play.Do("wait 0.6");
            Assert.True(Play.Find("Canvas/Home/BtnLogin").activeInHierarchy);
            Assert.True(Play.Find("Canvas/Home/BtnRegedit").activeInHierarchy);
            Assert.False(Play.Find("Canvas/Home/BtnStart").activeSelf);

            // With a saved user in user.json and a fresh start, Home shows only Start after 2.1 s.
            // So each start reads that file from play.data.
            File.WriteAllText(Path.Combine(play.data, "user.json"), "{\"username\":\"a\",\"password\":\"b\"}");
            play.Start();
            play.Do("wait 2.1");
            Assert.True(Play.Find("Canvas/Home/BtnStart").activeInHierarchy);
            Assert.False(Play.Find("Canvas/Home/BtnLogin").activeSelf);
            Assert.False(Play.Find("Canvas/Home/BtnRegedit").activeSelf);
        }

        [Fact]
        public void EscapeOpensTheExitPanelAndEscapeOrCancelClosesItAndDetermineQuits()
        {
            using var play = new Play();
            // Each Escape toggles the exit panel: the first creates ExitPanel and the second
            // removes it. Cancel removes it too, and Determine sets Engine.quit.
            play.Do("wait 0.1", "key Escape", "wait 0.02");
            Assert.NotNull(Play.Find("ExitPanel"));
            play.Do("key Escape", "wait 0.02");
            Assert.Null(Play.Find("ExitPanel"));
            play.Do("key Escape", "wait 0.02", "click ExitPanel/Cancel", "wait 0.02");
            Assert.Null(Play.Find("ExitPanel"));
            play.Do("key Escape", "wait 0.02", "click ExitPanel/Determine");
            Assert.True(Engine.quit);
        }

        [Fact]
        public void AnotherServerVersionShowsTheUpdatePanelWhoseButtonOpensTheDownload()
        {
            // Play("2.0") makes the server report another version, so VersionPanel appears. Its
            // button leaves an https OpenURL line in play.output. The default Play shows no
            // VersionPanel.
            using (var play = new Play("2.0"))
            {
                play.Do("wait 0.1", "click VersionPanel/Button");
                Assert.Contains("OpenURL https://", play.output.ToString());
            }
            using (var play = new Play())
            {
                play.Do("wait 0.1");
                Assert.Null(Play.Find("VersionPanel"));
            }
        }

        [Fact]
        public void RegisterCreatesTheUserAndItsRecordsAndRefusesLongOrTakenNames()
        {
            using var play = new Play();
            // abcdefghijklmn has 14 letters, one over the 13 allowed, so registration is refused
            // with the over-13 message and the server stores no user.
            play.Do("wait 2.1", "active Canvas/RegisterPanel on", "type Canvas/RegisterPanel/usernameIF abcdefghijklmn",
                "send Canvas/RegisterPanel OnRegisterButton", "wait 0.1");
            Assert.Equal("用户名超过13位，注册失败", play.Text("Canvas/RegisterPanel/registerMessage"));
            Assert.Empty(play.server.users);

            // A valid registration shows success and opens the login panel with bob filled in. It
            // writes bob to user.json and creates server records: Role with 20 life, 0 gold, 0
            // diamonds, head 0 and name bob; zeroed Level and LevelTime entries; and Happy set to
            // 1 in Adventurer.
            play.Do("type Canvas/RegisterPanel/usernameIF bob", "type Canvas/RegisterPanel/passwordIF pw",
                "type Canvas/RegisterPanel/forgetIF cat", "send Canvas/RegisterPanel OnRegisterButton", "wait 0.1");
            Assert.Equal("注册成功", play.Text("Canvas/RegisterPanel/registerMessage"));
            Assert.Equal("bob", Play.Get<UnityEngine.UI.InputField>("Canvas/LoginPanel/usernameIF").text);
            Assert.True(Play.Find("Canvas/LoginPanel").activeSelf);
            Assert.Contains("\"bob\"", File.ReadAllText(Path.Combine(play.data, "user.json")));
            var role = play.server.RecordOf(OperationCode.Role, "bob");
            Assert.Equal((20, 0, 0, "bob", 0), ((int)role["Life"], (int)role["Gold"], (int)role["Diamond"], (string)role["Name"], (int)role["Head"]));
            Assert.Equal(0, (int)play.server.RecordOf(OperationCode.Level, "bob")["level1_10"]);
            Assert.Equal(0.0, (double)play.server.RecordOf(OperationCode.LevelTime, "bob")["level1_0"]);
            Assert.Equal(1, (int)play.server.RecordOf(OperationCode.Adventurer, "bob")["Happy"]);

            // The fields still hold bob, so registering again uses a taken name; it fails and
            // leaves a single user.
            play.Do("active Canvas/RegisterPanel on", "send Canvas/RegisterPanel OnRegisterButton", "wait 0.1");
            Assert.Equal("注册失败", play.Text("Canvas/RegisterPanel/registerMessage"));
            Assert.Single(play.server.users);
        }

        [Fact]
        public void LoginFetchesTheRecordsCountsToHundredAndLoadsHome()
        {
            using var play = new Play();
            // A name with no stored user gets the login failure message.
            play.Do("wait 2.1", "active Canvas/LoginPanel on", "type Canvas/LoginPanel/usernameIF nobody",
                "send Canvas/LoginPanel OnLoginButton", "wait 0.1");
            Assert.Equal("登录失败", play.Text("Canvas/LoginPanel/loginMessage"));

            play.Do("active Canvas/RegisterPanel on", "type Canvas/RegisterPanel/usernameIF dave", "type Canvas/RegisterPanel/passwordIF pw",
                "send Canvas/RegisterPanel OnRegisterButton", "wait 0.1", "active Canvas/RegisterPanel on",
                "type Canvas/RegisterPanel/usernameIF carl", "send Canvas/RegisterPanel OnRegisterButton", "wait 0.1",
                "type Canvas/LoginPanel/usernameIF dave", "send Canvas/LoginPanel OnLoginButton", "wait 0.1");
            // A successful login saves dave to user.json and fills API.role, level, levelTime,
            // ownedAdventurers and user from the server records.
            Assert.Equal("登录成功", play.Text("Canvas/LoginPanel/loginMessage"));
            Assert.Contains("\"dave\"", File.ReadAllText(Path.Combine(play.data, "user.json")));
            Assert.Equal("dave", API.role.Name);
            Assert.NotNull(API.level);
            Assert.NotNull(API.levelTime);
            Assert.Equal(1, API.ownedAdventurers.Happy);
            Assert.Equal("dave", API.user.Username);
            // 1.5 s after login, the loading counter's tens digit shows 5. The loop then waits in
            // 0.02 s steps, at most 50 times (1 s), until the hundreds digit shows 1, meaning 100,
            // while scene 1 is still active. Scene 2 is loaded 0.2 s later.
            play.Do("wait 1.5");
            Assert.Equal("digit5", Play.Get<UnityEngine.UI.Image>("Canvas/Loading/ten").sprite.name);
            var hundreds = Play.Get<UnityEngine.UI.Image>("Canvas/Loading/hundreds");
            for (int i = 0; i < 50 && hundreds.sprite.name != "digit1"; i++) play.Do("wait 0.02");
            Assert.Equal(1, Engine.activeScene);
            Assert.Equal("digit1", hundreds.sprite.name);
            play.Do("wait 0.2");
            Assert.Equal(2, Engine.activeScene);

            // With user.json deleted and a fresh start, a typed name and password still log dave
            // in.
            File.Delete(Path.Combine(play.data, "user.json"));
            play.Start();
            play.Do("wait 2.1", "active Canvas/LoginPanel on", "type Canvas/LoginPanel/usernameIF dave", "type Canvas/LoginPanel/passwordIF pw",
                "send Canvas/LoginPanel OnLoginButton", "wait 0.1");
            Assert.Equal("dave", API.user.Username);
        }

        [Fact]
        public void StartButtonLogsInWithTheSavedUser()
        {
            using var play = new Play();
            // Login saves erin. API.role is then cleared after the restart, so the name checked
            // below can only come from the login run by the Start button (OnButton).
            play.Login("erin");
            play.Start();
            API.role = null;
            play.Do("wait 2.1", "send EventManager OnButton", "wait 0.1");
            Assert.Equal("erin", API.role.Name);
            Assert.Equal("erin", API.user.Username);
            play.Do("wait 2.5");
            Assert.Equal(2, Engine.activeScene);
        }

        [Fact]
        public void GuestRegistersAGeneratedNameOnlyWithTheAgreementOn()
        {
            using var play = new Play();
            // Switching the agreement toggle off and sending Login registers nobody, and the
            // toggle reads on afterwards. The next Login then registers exactly one user.
            play.Do("wait 2.1", "toggle Canvas/Home/Toggle off", "send EventManager Login", "wait 0.1");
            Assert.True(Play.Get<UnityEngine.UI.Toggle>("Canvas/Home/Toggle").isOn);
            Assert.Empty(play.server.users);

            play.Do("send EventManager Login", "wait 0.1");
            var name = Assert.Single(play.server.users).Key;
            // The generated guest name is 8 digits then 5 letters, such as 12345678abcde. That
            // makes 13 characters, which is within the 13 the register check allows.
            Assert.Matches("^[0-9]{8}[A-Za-z]{5}$", name);
            Assert.Equal(20, (int)play.server.RecordOf(OperationCode.Role, name)["Life"]);
            Assert.Contains(name, File.ReadAllText(Path.Combine(play.data, "user.json")));
            play.Do("wait 2.5");
            Assert.Equal(2, Engine.activeScene);
        }

        [Fact]
        public void ForgotPasswordChangesItOnlyForTheRightAnswer()
        {
            using var play = new Play();
            // fay registers with the answer cat. On the forget panel the wrong answer dog shows
            // failed and forgetMessage and keeps the old password.
            play.Do("wait 2.1", "active Canvas/RegisterPanel on", "type Canvas/RegisterPanel/usernameIF fay", "type Canvas/RegisterPanel/passwordIF old",
                "type Canvas/RegisterPanel/forgetIF cat", "send Canvas/RegisterPanel OnRegisterButton", "wait 0.1",
                "active Canvas/LoginPanel off", "active Canvas/ForgetPanel on", "type Canvas/ForgetPanel/usernameIF fay",
                "type Canvas/ForgetPanel/passwordIF new", "type Canvas/ForgetPanel/forgetIF dog", "send Canvas/ForgetPanel OnTrueButton", "wait 0.1");
            Assert.True(Play.Find("Canvas/ForgetPanel/failed").activeSelf);
            Assert.True(Play.Find("Canvas/ForgetPanel/forgetMessage").activeSelf);
            Assert.Equal("old", play.server.users["fay"].Password);

            // With the right answer the password becomes new both on the server and in user.json.
            // The forget panel closes in favour of the login panel, and logging in with new
            // succeeds.
            play.Do("type Canvas/ForgetPanel/forgetIF cat", "send Canvas/ForgetPanel OnTrueButton", "wait 0.1");
            Assert.Equal("new", play.server.users["fay"].Password);
            Assert.False(Play.Find("Canvas/ForgetPanel").activeSelf);
            Assert.True(Play.Find("Canvas/LoginPanel").activeSelf);
            Assert.Contains("\"new\"", File.ReadAllText(Path.Combine(play.data, "user.json")));
            play.Do("type Canvas/LoginPanel/passwordIF new", "send Canvas/LoginPanel OnLoginButton", "wait 0.1");
            Assert.Equal("登录成功", play.Text("Canvas/LoginPanel/loginMessage"));
        }
    }
}
