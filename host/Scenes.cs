/*
 * Maps each scene name that LoadScene and the load command accept to the method that builds it;
 * Register has to run before the first load.
 */
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The scenes of the build, by name.
    /// </summary>
    public static class Scenes
    {
        public static void Register()
        {
            PlayerLoop.AddScene("Home", HomeScene.Build);
            PlayerLoop.AddScene("Main", MainScene.Build);
            PlayerLoop.AddScene("Maker", OtherScenes.BuildMaker);
            PlayerLoop.AddScene("Testing243", OtherScenes.BuildTesting243);
            PlayerLoop.AddScene("TestingColorTweening", OtherScenes.BuildScript<TestingColorTweening>);
            PlayerLoop.AddScene("TestingIssue", OtherScenes.BuildScript<TestingIssue>);
            PlayerLoop.AddScene("TestingIssue2", OtherScenes.BuildTestingIssue2);
            PlayerLoop.AddScene("TestingMaxTweens", OtherScenes.BuildScript<TestingMaxTweens>);
        }
    }
}
