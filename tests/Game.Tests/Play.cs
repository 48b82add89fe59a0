using System;
using System.IO;
using System.Reflection;
using GameServer;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>One run of the game through the host, against a server stand-in on a free loopback port.</summary>
    public class Play : IDisposable
    {
        public readonly Server server;
        public readonly StringWriter output = new StringWriter();
        public readonly string data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        GameHost host;

        public Play(string serverVersion = "1.0")
        {
            server = new Server(serverVersion);
            server.Start(0);
            Start();
        }

        /// <summary>Starts the game anew (a new process, as far as the game's static state goes), keeping the saved data.</summary>
        public void Start()
        {
            foreach (var type in new[] { typeof(API), typeof(PhotonEngine), typeof(PlayerControl), typeof(PlayerControl_P) })
                foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public))
                    f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            API.showAnnouncement = true;
            API.returnCode = Common.ReturnCode.Failed;
            AndroidJavaClass.currentActivity = new AndroidJavaObject();
            host = new GameHost(output) { server = "127.0.0.1:" + server.Port, data = data };
            host.Start();
        }

        public Play Do(params string[] commands)
        {
            foreach (var c in commands) host.Execute(c);
            return this;
        }

        public static GameObject Find(string path) => Engine.FindAny(path);

        public static T Get<T>(string path) => Engine.FindAny(path).GetComponent<T>();

        public string Text(string path) => Get<UnityEngine.UI.Text>(path).text;

        /// <summary>Registers and logs in through the Logo scene, ending on the home scene.</summary>
        public Play Login(string name, string password = "pw")
        {
            Do("wait 2.1", "active Canvas/RegisterPanel on",
                "type Canvas/RegisterPanel/usernameIF " + name, "type Canvas/RegisterPanel/passwordIF " + password,
                "type Canvas/RegisterPanel/forgetIF answer", "send Canvas/RegisterPanel OnRegisterButton", "wait 0.1",
                "send Canvas/LoginPanel OnLoginButton", "wait 2.5");
            Assert.Equal(2, Engine.activeScene);
            return this;
        }

        /// <summary>Starts the game anew and logs in with the saved user (the start button), ending on the home scene.</summary>
        public Play Relogin()
        {
            Start();
            Do("wait 2.1", "send EventManager OnButton", "wait 2.5");
            Assert.Equal(2, Engine.activeScene);
            return this;
        }

        public void Dispose()
        {
            Engine.Reset();
            server.Stop();
            Directory.Delete(data, true);
        }
    }
}
