using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Each test starts from a fresh world, a fresh data folder and its own server stand-in on a
    /// free loopback port, so it begins as a first launch with a new user.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly Server server;
        readonly string dataPath;

        protected GameTest()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server = new Server(port, Server.LoadData());
            server.Start();
            dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://localhost:" + port + "/");
            System.Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
            EnginePlayer.Reset();
        }

        public void Dispose()
        {
            EnginePlayer.Reset();
            server.Dispose();
            if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
        }

        protected string DataPath
        {
            get { return dataPath; }
        }

        /// <summary>
        /// The program's start, then a second of frames.
        /// </summary>
        protected void Launch()
        {
            EnginePlayer.Start();
            Wait(1f);
        }

        /// <summary>
        /// A restart: the same data folder and server, a new world.
        /// </summary>
        protected void Relaunch()
        {
            EnginePlayer.Reset();
            Launch();
        }

        protected static void Wait(float seconds)
        {
            EnginePlayer.RunFor(seconds);
        }

        protected static void Tap(string path)
        {
            Assert.True(EnginePlayer.Tap(path), "no button to tap at " + path);
            Wait(1f);
        }

        protected static void Type(string path, string text)
        {
            Assert.True(EnginePlayer.Type(path, text), "no input field at " + path);
        }

        protected static GameObject Find(string path)
        {
            var found = EnginePlayer.Find(path);
            Assert.True(found != null, "nothing at " + path);
            return found;
        }

        protected static T Find<T>(string path) where T : Component
        {
            return Find(path).GetComponent<T>();
        }

        /// <summary>
        /// Every live T, without adding one to a placeholder as GetComponent would.
        /// </summary>
        protected static T[] All<T>() where T : Component
        {
            T component = null;
            return EnginePlayer.AllObjects().Where(go => go.TryGetComponent(out component)).Select(go => go.GetComponent<T>()).ToArray();
        }

        protected static string TextAt(string path)
        {
            return Find<Text>(path).text;
        }

        protected static bool Shown(string path)
        {
            var found = EnginePlayer.Find(path);
            return found != null && found.activeInHierarchy;
        }

        /// <summary>
        /// The name of the last loaded scene.
        /// </summary>
        protected static string SceneName()
        {
            Core.BaseScene scene;
            return EnginePlayer.AllObjects().Where(go => go.TryGetComponent(out scene)).Select(go => go.name).LastOrDefault();
        }

        /// <summary>
        /// The open dialog windows as "title: message".
        /// </summary>
        protected static string[] Dialogs()
        {
            return All<Shared.Modal.DialogWindow>().Where(d => d.gameObject.activeInHierarchy)
                .Select(d => Field<Text>(d, "title").text + ": " + Field<Text>(d, "message").text)
                .ToArray();
        }

        /// <summary>
        /// A first launch up to the tutorial: terms agreed, game started, bundles downloaded.
        /// </summary>
        protected void StartAsNewPlayer()
        {
            Launch();
            Tap("agreeButton");
            Tap("gameStartButton");
            Wait(1f);
        }

        /// <summary>
        /// Registers through the name entry, title select and confirm views.
        /// </summary>
        protected void Register(string name = "ユウキ")
        {
            Type("textField", name);
            Tap("inputNameView/decideButton");
            Tap("titleCells/1/button");
            Tap("titleSelectView/decideButton");
            Tap("inputNameConfirmView/decideButton");
            Wait(2f);
        }

        /// <summary>
        /// A new player whose tutorial has no steps left reaches Home: the help view, then the
        /// login bonus, which is closed unless asked not to.
        /// </summary>
        protected void ReachHome(bool closeBonus = true)
        {
            StartAsNewPlayer();
            server.Data["tutorial_steps"] = new System.Text.Json.Nodes.JsonArray();
            Register();
            Assert.Equal("Home", SceneName());
            Tap("layerManager/tutorial/nextButton");
            if (closeBonus) Tap("loginBonusReceiver/tapArea");
        }

        protected static void BackHome()
        {
            Scenes.Home.HomeScene.Load();
            Wait(1f);
            Assert.Equal("Home", SceneName());
        }

        /// <summary>
        /// A view as its screen has it: a T on an instance of a blank prefab.
        /// </summary>
        protected static T Make<T>() where T : Component
        {
            return UnityEngine.Object.Instantiate(Resources.Load<GameObject>(typeof(T).Name)).GetComponent<T>();
        }

        protected static T Field<T>(object target, string name)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (field != null) return (T)field.GetValue(target);
            }
            throw new ArgumentException(name);
        }

        protected static object Call(object target, string name, params object[] args)
        {
            var method = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            return method.Invoke(target, args);
        }
    }
}
