/*
 * Drives scenes through the static Game harness by name and checks the log output, object
 * positions and written files after scripted key presses and waits. The maker test points
 * UNITY_DATA_PATH at a fresh temp copy of the CSV folder before loading Maker, records two takes,
 * then loads Main to play the result. The other tests check a scene at set elapsed times. Output,
 * culture and the environment variable are process-wide, so tests depending on them interact.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Rhythm.Model.System;
using UnityEngine;
using Xunit;
using static Tests.Game;

namespace Tests
{
    public class MakerTests
    {
        [Fact]
        public void KeysRecordAStageThatMainPlays()
        {
            // A fresh GUID folder per run keeps recordings away from the project's own stage
            // files.
            string data = Path.Combine(Path.GetTempPath(), "rhythm-tests", Guid.NewGuid().ToString());
            string csv = Path.Combine(data, "Resources", "CSV");
            Directory.CreateDirectory(csv);
            File.Copy(Path.Combine(Application.dataPath, "Resources", "CSV", "StageList.csv"), Path.Combine(csv, "StageList.csv"));
            Start("Home");
            // Set before Maker loads, so the recording lands in the temp folder that is read back
            // below.
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", data);
            // Times are measured from the Q press: A at 1 s, then S, D and W each 0.5 s apart,
            // giving 1, 1.5, 2 and 2.5.
            Run("load Maker", "wait 0.1", "key Q", "wait 1", "key A", "wait 0.5", "key S", "wait 0.5", "key D", "wait 0.5", "key W", "wait 0.1");
            string output = Output;
            Assert.Contains("Start!", output);
            Assert.Contains("Complete!", output);

            string[][] rows = File.ReadAllLines(Path.Combine(csv, "Stage0001.csv")).Select(line => line.Split(',')).ToArray();
            Assert.Equal(new[] { "4", "1", "0" }, rows[0]);
            int[] ids = rows.Skip(1).Select(row => int.Parse(row[0])).ToArray();
            float[] times = rows.Skip(1).Select(row => float.Parse(row[1])).ToArray();
            Assert.InRange(ids[0], 1, 4);
            Assert.InRange(ids[1], 5, 7);
            Assert.InRange(ids[2], 8, 10);
            Assert.InRange(ids[3], 1, 4);
            // Rounding to two places absorbs frame-step jitter in the recorded times.
            Assert.Equal(new[] { 1f, 1.5f, 2f, 2.5f }, times.Select(t => (float)Math.Round(t, 2)));

            // A second take replaces the first, and a device that writes decimals with a comma
            // still writes and reads them with a point.
            CultureInfo culture = CultureInfo.CurrentCulture;
            // de-DE formats decimals with a comma, which would split each row into extra fields if
            // the writer used the current culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // Q, then S 0.5 s later, then W 0.1 s after that, gives times 0.5 and 0.6.
                Run("key Q", "wait 0.5", "key S", "wait 0.1", "key W", "wait 0.1");
                rows = File.ReadAllLines(Path.Combine(csv, "Stage0001.csv")).Select(line => line.Split(',')).ToArray();
                // A header plus two rows shows the file was overwritten, not appended to.
                Assert.Equal(3, rows.Length);
                // Parsing uses the invariant culture because float.Parse under de-DE would treat
                // the point as a group separator.
                Assert.Equal(new[] { 0.5f, 0.6f }, rows.Skip(1).Select(row => (float)Math.Round(float.Parse(row[1], CultureInfo.InvariantCulture), 2)));

                Run("load Main", "wait 1");
                Assert.Equal(GameState.Ready, Get<GameProgress>("GameProgress").CurrentState.Value);
                // The expected x is 0.6 × 4 + 0.32 = 2.72.
                Assert.Equal(0.6f * 4f + 0.32f, At("Goal(Clone)").x, 2);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void TheFpsCounterReadsSixtyAndOutlivesASceneLoad()
        {
            Start("Maker");
            Run("wait 1.05");
            // The 1.05 s wait lets a full second pass before the counter is read.
            Assert.Equal("FPS:60", Text("Fps"));
            Run("load Home", "wait 1");
            Assert.Equal("FPS:60", Text("Fps"));
            // The presence of TitleMenu confirms Home loaded, so the same readout survived the
            // load.
            Assert.NotNull(FindObject("TitleMenu"));
        }

        [Fact]
        public void Testing243PingPongsFromHalfwayThroughTheFirstLeg()
        {
            Start("Testing243");
            Run("wait 0.0167");
            // After about one 60 Hz frame, x already reads 5.
            Assert.Equal(5f, At("Cube").x, 1);
            Run("wait 5");
            Assert.Equal(10f, At("Cube").y, 1);
            Run("wait 10");
            Assert.Equal(0f, At("Cube").z, 1);
        }

        [Fact]
        public void TestingColorTweeningLogsEachColourFromRedToGreen()
        {
            Start("TestingColorTweening");
            Run("wait 1.1");
            string[] lines = Output.Split(Environment.NewLine).Where(line => line.StartsWith("update:")).ToArray();
            // Filtering on the "update:" prefix counts only colour lines; other log output is
            // ignored.
            Assert.Equal(60, lines.Length);
            Assert.Equal("update:RGBA(0.983, 0.017, 0.000, 1.000) obj:2", lines.First());
            Assert.Equal("update:RGBA(0.000, 1.000, 0.000, 1.000) obj:2", lines.Last());
        }

        [Fact]
        public void TestingIssueResumesEachPausedMoveByItsKey()
        {
            Start("TestingIssue");
            Run("wait 1");
            // The object stays at the origin until a key resumes a paused move.
            Assert.Equal(Vector3.zero, At("TestingIssue"));
            Run("key A", "wait 2.1");
            Assert.Equal(Vector3.one * 100f, At("TestingIssue"));
            Run("key D", "wait 2.1");
            Assert.Equal(Vector3.zero, At("TestingIssue"));
        }

        [Fact]
        public void TestingIssue2ResumesFromHalfwayAndPunchesBack()
        {
            Start("TestingIssue2");
            Run("wait 4.9");
            Assert.Equal(50f, At("Go").z, 3);
            // "resuming" is absent at 4.9 s but present by 7.5 s.
            Assert.DoesNotContain("resuming", Output);
            Run("wait 2.6");
            Assert.Contains("resuming", Output);
            Assert.Equal(1.5f, Find("Go2").transform.localScale.y, 2);
            Run("wait 7.6");
            Assert.Equal(100f, At("Go").z, 3);
            Assert.Equal(Vector3.one, Find("Go2").transform.localScale);
        }

        [Fact]
        public void TestingMaxTweensMovesTwentyCubesWhileTimeStands()
        {
            Start("TestingMaxTweens");
            Run("wait 2.5");
            // With time scale at zero, all 20 cubes still reach x = 100.
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(20, PlayerLoop.Objects.Count(o => o.name == "Cube" && o.transform.position.x == 100f));
            Assert.Equal(20, Output.Split(Environment.NewLine).Count(line => line == "finishes Time:0"));
        }
    }
}
