/*
 * Resets the game's process-wide state before each test and then drives it with the same command
 * lines the host takes. Start empties the player loop and points PlayerPrefs at a new temporary
 * folder. It then seeds saved values, resets the static fields the presenters share, redirects
 * console output into a buffer and loads a scene. Run hands each line to Program.Execute, and the
 * lookup helpers search PlayerLoop.Objects by name. Because all this state is static, the assembly
 * turns off parallel test runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using Rhythm.Presenter.System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts the game afresh as the host does, with its own save folder, and plays host commands.
    /// </summary>
    internal static class Game
    {
        private static StringWriter output = new StringWriter();

        static Game()
        {
            Scenes.Register();
        }

        public static string Saves { get; private set; }

        /// <summary>
        /// What the game printed since the last call.
        /// </summary>
        public static string Output
        {
            get
            {
                string text = output.ToString();
                // Clearing the buffer after reading lets a test take only what was printed after a
                // given point.
                output.GetStringBuilder().Clear();
                return text;
            }
        }

        public static void Start(string scene = "Home", SystemLanguage language = SystemLanguage.English, params (string key, object value)[] saved)
        {
            PlayerLoop.Reset();
            Saves = Path.Combine(Path.GetTempPath(), "rhythm-tests", Guid.NewGuid().ToString());
            // A new folder for each start gives PlayerPrefs, which reloads whenever this path
            // changes, an empty store, and screenshots land here too.
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Saves);
            // These are cleared because a test may set them, so one test's data folder or screen
            // size does not carry into the next.
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", null);
            Environment.SetEnvironmentVariable("UNITY_SCREEN", null);
            foreach ((string key, object value) in saved)
            {
                if (value is int number)
                {
                    PlayerPrefs.SetInt(key, number);
                }
                else
                {
                    PlayerPrefs.SetString(key, (string)value);
                }
            }
            HomePresenter.IsFirst = true;
            HomePresenter.ShowReview = false;
            // adCount is private and static, so reflection sets it back to zero and the count of
            // returns home starts afresh in each test.
            typeof(HomePresenter).GetField("adCount", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
            GimmickInstantiationPresenter.StageId = 1;
            Application.systemLanguage = language;
            Everyplay.RecordingSupported = true;
            output = new StringWriter();
            Console.SetOut(output);
            Run("load " + scene);
        }

        public static void Run(params string[] lines)
        {
            foreach (string line in lines)
            {
                Program.Execute(line);
            }
        }

        public static GameObject Find(string name)
        {
            // Find throws for a missing name; FindObject returns null, for tests that check an
            // object is absent.
            return FindObject(name) ?? throw new InvalidOperationException("no object " + name);
        }

        public static GameObject FindObject(string name)
        {
            return PlayerLoop.Objects.FirstOrDefault(o => o.name == name);
        }

        public static T Get<T>(string name)
        {
            return Find(name).GetComponent<T>();
        }

        public static Vector3 At(string name)
        {
            return Find(name).transform.localPosition;
        }

        public static string Text(string name)
        {
            return Get<UnityEngine.UI.Text>(name).text;
        }
    }
}
