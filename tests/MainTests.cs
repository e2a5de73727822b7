/*
 * Drives the Main scene: loading a stage, running, jumping and shrinking, failing and retrying,
 * clearing, pausing, returning, sharing, lives and their timer, auto-play and the recorder. Load
 * starts at Home as the host does, sets the static stage id and loads Main. With auto-play it also
 * switches on TouchDebuger, whose stored moves then play themselves. Highest samples a value every
 * frame to catch peaks that fixed waits would miss. Some tests add their own saves, screen size,
 * data folder or touches.
 */
using System;
using System.IO;
using Rhythm.Model.System;
using Rhythm.Presenter.System;
using Rhythm.View.Entity;
using Rhythm.View.UI;
using UnityEngine;
using Xunit;
using static Tests.Game;

namespace Tests
{
    public class MainTests
    {
        private static GameState State { get { return Get<GameProgress>("GameProgress").CurrentState.Value; } }

        /// <summary>
        /// Home first, as the host starts, then the stage; with auto-play the TouchDebuger is on.
        /// </summary>
        private static void Load(int stage = 1, bool autoPlay = false, params (string, object)[] saved)
        {
            Start("Home", saved: saved);
            GimmickInstantiationPresenter.StageId = stage;
            // Without auto-play, "wait 0" takes the place of the activation, so one call serves
            // both cases; the final second lets the scene reach Ready.
            Run("load Main", autoPlay ? "activate TouchDebuger" : "wait 0", "wait 1");
        }

        /// <summary>
        /// Steps one 60 Hz frame at a time and keeps the largest value seen. For example, "1.5"
        /// gives 1.5 * 60 = 90 samples. A time of zero or less returns float.MinValue.
        /// </summary>
        private static float Highest(string seconds, Func<float> value)
        {
            float highest = float.MinValue;
            for (int frame = 0; frame < float.Parse(seconds) * 60; frame++)
            {
                Run("wait 0.0167");
                highest = Math.Max(highest, value());
            }
            return highest;
        }

        [Fact]
        public void LoadingPlacesTheStageAndGetsReady()
        {
            // Stage 5 runs at speed 5, with its gimmicks and goal placed from its stage data, its
            // own background, creator score and music.
            Load(5);
            Assert.Equal(GameState.Ready, State);
            Assert.Equal(5f, Get<GameProgress>("GameProgress").Speed);
            Assert.Equal(10.64f, At("Gimmick10(Clone)").x, 3);
            Assert.Equal(39.82f, At("Goal(Clone)").x, 3);
            Assert.Equal("Background2", Get<SpriteRenderer>("Background1").sprite.name);
            Assert.Equal("Creator Score 60", Text("CreatorScore"));
            Assert.Equal("Stage 5", Text("StageId"));
            Assert.Equal("bgm0005", Get<AudioSource>("Music").clip.name);
            Assert.True(Find("StartButton").activeSelf);
        }

        [Fact]
        public void StartingRunsThePlayerThroughTheStage()
        {
            Load(autoPlay: true);
            Assert.True(Find("Gimmick1(Clone)").activeSelf);
            // Gimmick5 lies farther on and is only switched on once the run reaches it.
            Assert.False(Find("Gimmick5(Clone)").activeSelf);

            Run("tap StartButton", "wait 1");
            Assert.Equal(GameState.Playing, State);
            // Starting spends one of the 20 lives and stores LifeTime.
            Assert.Equal("19 / 20", Text("Life"));
            Assert.NotEqual(string.Empty, PlayerPrefs.GetString("LifeTime"));
            Assert.True(Get<AudioSource>("Music").isPlaying);
            Assert.False(Find("StartButton").activeSelf);
            Assert.Equal(3.93f, At("Player").x, 2);
            Assert.Equal("9%", Text("Percent"));
            // The camera follows 3 units ahead of the player.
            Assert.Equal(At("Player").x + 3f, At("Main Camera").x, 3);

            Run("wait 1");
            Assert.Equal(15.36f, At("Background1").x, 2);
            Assert.True(Find("Gimmick5(Clone)").activeSelf);
            Assert.True(Highest("1.5", () => At("Gimmick3(Clone)").y) > 0.2f);
            Run("wait 2");
            // Gimmick4 stays at 36.64 until the player nears it and then moves left.
            Assert.Equal(36.64f, At("Gimmick4(Clone)").x, 2);
            Run("wait 1.5");
            Assert.True(At("Gimmick4(Clone)").x < 36f);
        }

        [Fact]
        public void RightJumpsAndLeftShrinksOnceAtATime()
        {
            Load();
            // On a 1440 x 2560 screen the effect lands on the touch in the same 1080 x 1920 space.
            Environment.SetEnvironmentVariable("UNITY_SCREEN", "1440x2560");
            // 0.16 s after the tap the player is at its jump height of 0.64. The effect appears on
            // the right half at x 270.
            Run("tap RightButton", "wait 0.16");
            Assert.Equal(0.64f, At("Player").y, 3);
            Assert.True(Get<AudioSource>("RightButton").isPlaying);
            Assert.Equal(new Vector3(270f, 0f, 0f), At("RightEffect"));
            // Cleared here so the rest of the test uses the default screen.
            Environment.SetEnvironmentVariable("UNITY_SCREEN", null);
            // A second tap during the jump starts no new one, so 0.2 s later the player is back on
            // the ground.
            Run("tap RightButton", "wait 0.2");
            Assert.Equal(0f, At("Player").y, 3);

            Run("tap LeftButton", "wait 0.16");
            Assert.Equal(0.5f, Find("Player").transform.localScale.x, 3);
            Assert.Equal(new Vector3(-270f, 0f, 0f), At("LeftEffect"));
            // Likewise a second left tap during the shrink does not renew it, and the scale
            // returns to 1.
            Run("tap LeftButton", "wait 0.2");
            Assert.Equal(1f, Find("Player").transform.localScale.x, 3);
            Assert.False(Get<PlayerTransform>("Player").IsDiminishing.Value);
        }

        [Fact]
        public void HittingAnObstacleFailsAndRetriesASecondLater()
        {
            Load();
            // Shrinking at 1.95 s is the wrong move for stage 1's first obstacle, so by 2.2 s the
            // run has failed. Music, tweens and recording stop, and the Die flag is set.
            Run("tap StartButton", "wait 1.95", "tap LeftButton", "wait 0.25");
            Assert.Equal(GameState.Failed, State);
            Assert.False(Get<AudioSource>("Music").isPlaying);
            Assert.True(Get<Animator>("Player").GetBool("Die"));
            Assert.False(LeanTween.isTweening(Find("Player")));
            Assert.False(Everyplay.IsRecording);

            // One second later the stage resets to Ready. The retry is saved and shown, the player
            // is back at the origin at full size, and Gimmick3 is back at 14.64.
            Run("wait 1");
            Assert.Equal(GameState.Ready, State);
            Assert.Equal("Continue 1", Text("ContinueCounter"));
            Assert.Equal(1, PlayerPrefs.GetInt("ContinueCount1"));
            Assert.Equal(Vector3.zero, At("Player"));
            Assert.Equal(1f, Find("Player").transform.localScale.y, 3);
            Assert.False(Get<PlayerTransform>("Player").IsDiminishing.Value);
            Assert.Equal(new Vector3(14.64f, 0f, 0f), At("Gimmick3(Clone)"));
            Assert.True(Find("StartButton").activeSelf);

            // The retry count is saved, so it survives reloading Main.
            Run("load Main", "wait 1");
            Assert.Equal("Continue 1", Text("ContinueCounter"));
        }

        /// <summary>
        /// Each row writes a stage with an obstacle of the given id at 2.0 and one more row at 4.0.
        /// The first auto-play move is then overwritten with the given id. Only the equal pair 8, 8
        /// gets through without a retry.
        /// </summary>
        [Theory]
        [InlineData(1, 5, 1)]
        [InlineData(5, 1, 1)]
        [InlineData(8, 1, 1)]
        [InlineData(8, 5, 1)]
        [InlineData(8, 8, 0)]
        public void OnlyTheMatchingMovePassesAnObstacle(int obstacle, int move, int retries)
        {
            string data = Path.Combine(Path.GetTempPath(), "rhythm-tests", Guid.NewGuid().ToString());
            Directory.CreateDirectory(Path.Combine(data, "Resources", "CSV"));
            File.WriteAllText(Path.Combine(data, "Resources", "CSV", "Stage0001.csv"), "4,1,0\n" + obstacle + ",2.0\n1,4.0\n");
            Start("Home");
            // Set after Start, which clears it, and after Home has loaded, so only Main reads its
            // stage file from this folder.
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", data);
            Run("load Main", "activate TouchDebuger", "wait 1");
            // Changed after loading but before StartButton, so the run uses the new move.
            Get<TouchDebuger>("TouchDebuger").DebugDataList[0].Id = move;
            Run("tap StartButton", "wait 3.5");
            Assert.Equal(retries, PlayerPrefs.GetInt("ContinueCount1"));
        }

        [Fact]
        public void ReachingTheGoalClearsAndShowsTheResult()
        {
            Load(5, true);
            // 8.3 s of auto-play reaches the goal of stage 5, which lies at x 39.82.
            Run("tap StartButton", "wait 8.3");
            Assert.Equal(GameState.Clear, State);
            Assert.Equal(1f, Get<CanvasGroup>("ClearText").alpha);
            Assert.True(Get<SpriteRenderer>("Kamifubuki").color.a > 0f);
            Assert.False(Find("PauseButton").activeSelf);
            Assert.False(Find("Percent").activeSelf);
            // A first clear without retries saves 0 as the fewest, and the review is asked for on
            // the next Home.
            Assert.Equal(0, PlayerPrefs.GetInt("MinContinueCount5", -1));
            Assert.True(HomePresenter.ShowReview);

            Run("wait 3.5");
            Assert.Equal(GameState.Result, State);
            Assert.True(Find("ResultCanvas").activeSelf);
            // The screenshot file appears in the save folder once the result shows.
            Assert.True(File.Exists(Path.Combine(Saves, "screenshot.png")));
            // The flash peaks at full alpha within the next second and is then switched off.
            Assert.Equal(1f, Highest("1", () => Get<CanvasGroup>("Flash").alpha), 3);
            Assert.False(Find("Flash").activeSelf);
            Run("wait 1.5");
            Assert.Equal(new Vector3(-200f, -520f, 0f), At("FacebookButton"));
        }

        [Theory]
        [InlineData(-1, 2, 2)]
        [InlineData(3, 1, 1)]
        [InlineData(0, 1, 0)]
        public void AClearKeepsTheFewestRetries(int best, int retries, int kept)
        {
            // -1 stands for no clear yet. The rows expect the lower of the saved best and this
            // run's retries (2, then 1, then 0), with the current count reset to 0 after the
            // clear.
            Load(1, true, ("MinContinueCount1", best), ("ContinueCount1", retries));
            Run("tap StartButton", "wait 11");
            Assert.Equal(kept, PlayerPrefs.GetInt("MinContinueCount1"));
            Assert.Equal(0, PlayerPrefs.GetInt("ContinueCount1"));
            // Unlike the stage 5 clear above, none of these clears asks for the review.
            Assert.False(HomePresenter.ShowReview);
        }

        [Fact]
        public void PauseStopsTimeAndRetireGoesHome()
        {
            Load();
            Run("tap StartButton", "wait 0.5", "tap PauseButton");
            float x = At("Player").x;
            // With timeScale at 0 the player stays where it paused and the music stops.
            Run("wait 1");
            Assert.True(Find("PauseCanvas").activeSelf);
            Assert.Equal(0f, Time.timeScale);
            Assert.False(Get<AudioSource>("Music").isPlaying);
            Assert.Equal(x, At("Player").x);

            Run("tap ResumeButton", "wait 0.5");
            Assert.False(Find("PauseCanvas").activeSelf);
            Assert.True(Get<AudioSource>("Music").isPlaying);
            Assert.True(At("Player").x > x);

            // Retiring from pause brings timeScale back to 1 before Home loads.
            Run("tap PauseButton", "tap RetireButton", "wait 1.1");
            Assert.NotNull(FindObject("TitleMenu"));
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void ReturnFadesOutAndLoadsHome()
        {
            Load(saved: ("Life", 0));
            // The fade is up by 0.5 s, and Home replaces Main by 1.1 s.
            Run("tap LifeReturnButton", "wait 0.5");
            Assert.True(Find("Fade").activeSelf);
            Assert.Null(FindObject("TitleMenu"));
            Run("wait 0.6");
            Assert.NotNull(FindObject("TitleMenu"));
        }

        [Theory]
        [InlineData(SystemLanguage.English, "\"Stage 1 Clear！\\n#RhythmRun", "Stage=Stage, StageId=1, Clear=Clear!, Question=")]
        [InlineData(SystemLanguage.Japanese, "\"ステージ 1 クリア！\\nこれ、あなたにクリアできますか？", "Stage=ステージ, StageId=1, Clear=クリア！")]
        public void TheResultSharesTheScreenshotAndTheRecording(SystemLanguage language, string message, string metadata)
        {
            Load(autoPlay: true);
            // The language is switched only after Main has loaded; the share texts checked below
            // follow it.
            Application.systemLanguage = language;
            Run("tap StartButton");
            Assert.True(Everyplay.IsRecording);
            // 14 s is long enough for auto-play to clear stage 1 and reach the result, and the
            // recording stops by then.
            Run("wait 14");
            Assert.False(Everyplay.IsRecording);

            // Reading Output throws away what was printed during play, so shared holds only the
            // output of the three taps.
            _ = Output;
            Run("tap FacebookButton", "tap TwitterButton", "tap VideoButton");
            string shared = Output;
            string screenshot = Path.Combine(Saves, "screenshot.png") + " (exists)";
            Assert.Contains("SocialWorker: Facebook post of " + screenshot, shared);
            Assert.Contains("SocialWorker: Twitter post " + message, shared);
            Assert.Contains("with " + screenshot, shared);
            // The Japanese metadata has no Question entry, and the English one has an empty one.
            Assert.Contains("Everyplay: sharing modal with " + metadata, shared);
        }

        [Fact]
        public void WithoutRecordingTheTwitterButtonTakesTheVideoButtonsPlace()
        {
            Start("Home");
            Everyplay.RecordingSupported = false;
            Run("load Main", "wait 1");
            Assert.False(Find("VideoButton").activeSelf);
            // Without recording support the video button is hidden, and Twitter's slide ends at
            // (0, -670).
            Assert.Equal(new Vector3(0f, -670f, 0f), Get<MoveAnimation>("TwitterButton").to);
            Run("tap StartButton", "wait 0.1");
            Assert.DoesNotContain("Everyplay: recording started", Output);
        }

        [Fact]
        public void WithoutLivesOnlyReturnAndTheCureVideoRemain()
        {
            Load(saved: ("Life", 0));
            Assert.Equal("0 / 20", Text("Life"));
            Assert.False(Find("TouchText").activeSelf);
            Assert.True(Find("LifeReturnButton").activeSelf);
            Assert.True(Find("CureButton").activeSelf);
            // With no lives, StartButton does not start the run.
            Run("tap StartButton", "wait 0.1");
            Assert.Equal(GameState.Ready, State);

            // The cure video refills all 20 lives and brings the start prompt back.
            Run("tap CureButton", "wait 0.1");
            Assert.Equal("20 / 20", Text("Life"));
            Assert.True(Find("TouchText").activeSelf);
            Assert.False(Find("CureButton").activeSelf);
        }

        [Fact]
        public void TheTimeCounterGivesALifeForEachFullFiveMinutes()
        {
            // 690 s is two full periods of 300 s, so 5 + 2 = 7 lives. The third period is 90 s in,
            // which leaves 210 s, shown as 03:30.
            Load(saved: new (string, object)[] { ("Life", 5), ("LifeTime", (DateTime.UtcNow - TimeSpan.FromSeconds(690)).ToString()) });
            Assert.Equal(7, PlayerPrefs.GetInt("Life"));
            Assert.StartsWith("03:", Text("TimeCounter"));

            // An hour would give 12 lives, but the count stops at 20 and the counter is blank.
            Load(saved: new (string, object)[] { ("Life", 19), ("LifeTime", (DateTime.UtcNow - TimeSpan.FromHours(1)).ToString()) });
            Assert.Equal(20, PlayerPrefs.GetInt("Life"));
            Assert.Equal(string.Empty, Text("TimeCounter"));
        }

        [Fact]
        public void AutoPlayClearsStageOneWithoutARetry()
        {
            Load(autoPlay: true);
            // TouchDebuger holds five moves for stage 1.
            Assert.Equal(5, Get<TouchDebuger>("TouchDebuger").DebugDataList.Count);
            Run("tap StartButton");
            // A finger resting on the left half leaves the jumps' effect where it is.
            PlayerLoop.Touch(new Vector2(100f, 960f), 11f);
            Run("wait 11");
            Assert.Equal(GameState.Clear, State);
            Assert.Equal(0, PlayerPrefs.GetInt("MinContinueCount1", -1));
            // The touch keeps RightEffect at the origin through the run.
            Assert.Equal(Vector3.zero, At("RightEffect"));
        }

        [Fact]
        public void GameRecorderCountsFromStartGame()
        {
            Load();
            GameRecorder recorder = Get<GameRecorder>("GameProgress");
            Run("wait 1");
            // The recorder stays at 0 while the scene is only loaded.
            Assert.Equal(0f, recorder.CurrentTime.Value);
            recorder.StartGame();
            Run("wait 2");
            // After StartGame it counts 2 s of play, to within 0.01.
            Assert.Equal(2f, recorder.CurrentTime.Value, 2);
        }
    }
}
