/*
 * Builds the stage maker and the tween test scenes. The maker scene sets up stage 1 with one entry
 * in each per-stage array, a column of five input buttons and an FPS text, then injects with no
 * bindings. The test builders create their objects directly rather than through a SceneBuilder, so
 * nothing in them is injected.
 */
using Rhythm.Model.Maker;
using Rhythm.Presenter.Maker;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// The stage maker with the FPS counter, and the LeanTween test scenes.
    /// </summary>
    internal static class OtherScenes
    {
        public static void BuildMaker()
        {
            SceneBuilder scene = new SceneBuilder();
            GameObject maker = scene.Make("Maker");
            // The scene's setting: stage 1, with one entry in each per-stage array.
            Add<InputDataProvider>(maker, ("stageId", 1), ("speed", new[] { 4f }), ("backgroundId", new[] { 1 }),
                ("jumpGimmickLevel", new[] { 4 }), ("diminishGimmickLevel", new[] { 3 }), ("doubleGimmickLevel", new[] { 3 }), ("creatorScore", new[] { 0 }),
                ("audioSource", Add<AudioSource>(maker)), ("audioSource1", Add<AudioSource>(maker)), ("audioSource2", Add<AudioSource>(maker)),
                ("audioClip", new[] { Resources.Load<AudioClip>("Sounds/bgm0001") }));
            // The five buttons stack at x 0 from y 300 down to -300, 150 apart.
            Add<InputPresenter>(maker, ("jumpButton", Button("JumpButton", 300f)), ("diminishButton", Button("DiminishButton", 150f)),
                ("doubleButton", Button("DoubleButton", 0f)), ("startButton", Button("StartButton", -150f)), ("endButton", Button("EndButton", -300f)));
            GameObject fps = scene.Make("Fps", null, -400f, 900f);
            Add<FPSChecker>(fps, ("text", Add<Text>(fps)));
            scene.Inject();

            // Creates a named object at x 0 and height y, and returns the Button added to it.
            Button Button(string name, float y)
            {
                return Add<Button>(scene.Make(name, null, 0f, y));
            }
        }

        /// <summary>
        /// The cube and image objects are made bare and handed to the test script's fields.
        /// </summary>
        public static void BuildTesting243()
        {
            GameObject test = new GameObject("Testing243");
            Add<Testing243>(test, ("cube1", new GameObject("Cube")), ("imageRectTransform", new GameObject("Image").AddComponent<RectTransform>()));
        }

        public static void BuildTestingIssue2()
        {
            Add<TestingIssue2>(new GameObject("TestingIssue2"), ("go", new GameObject("Go")), ("go2", new GameObject("Go2")));
        }

        /// <summary>
        /// The new() constraint is required because Add needs it.
        /// </summary>
        public static void BuildScript<T>() where T : MonoBehaviour, new()
        {
            Add<T>(new GameObject(typeof(T).Name));
        }
    }
}
