/*
 * Drives the Home scene through taps and waits. It checks the title and stage-select slides,
 * unlocking from saved clears, the stage previews, both ad kinds, the review prompt and the texts
 * for each language. Each test begins with Game.Start, which gives it a fresh save folder and
 * reset statics. It then issues host commands and reads back positions, texts, components and
 * PlayerPrefs values.
 */
using Rhythm.Model.System;
using Rhythm.Presenter.System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Game;

namespace Tests
{
    public class HomeTests
    {
        /// <summary>
        /// The logo starts above its rest and reaches y 360 by 1.2 s. TitleButton then slides the
        /// title menu to x -1080 and the select menu to 0, and moves the player to 2.5. Choosing a
        /// stage and pressing HomeButton reverses all three and clears the selection to -1.
        /// </summary>
        [Fact]
        public void TitleAndSelectSlideBothWays()
        {
            Start();
            Assert.True(At("TitleLogo").y > 360f);
            Run("wait 1.2");
            Assert.Equal(360f, At("TitleLogo").y, 2);

            Run("tap TitleButton", "wait 0.5", "tap HomeButton", "wait 1");
            Assert.Equal(-1080f, At("TitleMenu").x, 2);
            Assert.Equal(0f, At("SelectMenu").x, 2);
            Assert.Equal(2.5f, At("Player").x, 2);
            Assert.True(Find("Stage1").transform.localScale.x > 0.9f);
            // The first disc is focused near full size while a far one such as Stage20 stays at
            // 0.1.
            Assert.Equal(0.1f, Find("Stage20").transform.localScale.x, 2);

            Run("wait 2", "tap Stage1", "wait 0.2", "tap HomeButton", "wait 2");
            Assert.Equal(0f, At("TitleMenu").x, 2);
            Assert.Equal(1080f, At("SelectMenu").x, 2);
            Assert.Equal(-2.5f, At("Player").x, 2);
            Assert.Equal(-1, Get<StageSelector>("StageSelector").CurrentStageId.Value);
            // Once deselected, Stage1 is back at its grid place (-405, 360) and its small scale.
            Assert.Equal(new Vector3(-405f, 360f, 0f), At("Stage1"));
            Assert.Equal(0.1f, Find("Stage1").transform.localScale.x, 2);
        }

        [Fact]
        public void SelectingADiscShowsItsStageAndPlaysItsPreview()
        {
            // CanPlay4 and MinContinueCount4 are saved so that stage 4 counts as played, with a
            // best of two retries.
            Start(saved: new (string, object)[] { ("CanPlay4", 1), ("MinContinueCount4", 2) });
            // A tap before the select menu has slid in changes nothing, so the title keeps its
            // default "Stage".
            Run("tap Stage1", "wait 0.1");
            Assert.Equal("Stage", Text("StageTitle"));

            Run("wait 1.1", "tap TitleButton", "wait 3", "tap Stage1", "wait 0.2");
            Assert.Equal("Stage 1", Text("StageTitle"));
            Assert.Equal("Playable", Text("StageDescription"));
            Assert.Equal(1.2f, Find("Stage1").transform.localScale.x, 2);
            Assert.NotEqual(0f, Find("Stage1").transform.localEulerAngles.z);
            Assert.Equal("bgm0001", Get<AudioSource>("Stage1").clip.name);
            Assert.True(Get<AudioSource>("Stage1").isPlaying);
            Assert.True(Find("OkButton").activeSelf);
            Assert.False(Find("AdButton").activeSelf);

            // Stage6 is locked because no stage 5 clear is saved: the preview stops, OK hides and
            // the ad button shows instead.
            Run("tap Stage6", "wait 0.2");
            Assert.Equal("Need：Stage 5 Clear", Text("StageDescription"));
            Assert.False(Get<AudioSource>("Stage1").isPlaying);
            Assert.False(Find("OkButton").activeSelf);
            Assert.True(Find("AdButton").activeSelf);

            Run("tap Stage4", "wait 0.2");
            // A stage that already has a clear shows its saved fewest retries.
            Assert.Equal("Game Over：2", Text("StageDescription"));

            // Tapping the selected disc again deselects it and stops its preview.
            Run("tap Stage4", "wait 0.2");
            Assert.Equal("Stage", Text("StageTitle"));
            Assert.False(Get<AudioSource>("Stage4").isPlaying);
            Assert.False(Find("OkButton").activeSelf);
        }

        [Fact]
        public void AStageUnlocksOnceTheStageItNamesHasAClear()
        {
            // Only a stage 4 clear is saved. Stages 1 and 5 come out unlocked and 4 and 6 do not,
            // so 5 needs stage 4 and 6 needs stage 5, as the locked text of Stage6 says.
            Start(saved: ("MinContinueCount4", 0));
            Run("wait 0.1");
            Assert.Equal(1, PlayerPrefs.GetInt("CanPlay1"));
            Assert.Equal(1, PlayerPrefs.GetInt("CanPlay5"));
            Assert.Equal(0, PlayerPrefs.GetInt("CanPlay4"));
            Assert.Equal(0, PlayerPrefs.GetInt("CanPlay6"));
        }

        [Fact]
        public void OkButtonFadesOutAndLoadsTheChosenStage()
        {
            Start(saved: ("CanPlay3", 1));
            // By 0.5 s after OK the fade is up and StageId is set, but Main has not replaced Home
            // yet.
            Run("wait 1.1", "tap TitleButton", "wait 3", "tap Stage3", "wait 0.2", "tap OkButton", "wait 0.5");
            Assert.True(Find("Fade").activeSelf);
            Assert.Equal(3, GimmickInstantiationPresenter.StageId);
            Assert.Null(FindObject("GameProgress"));

            // About 2 s after OK, Main shows stage 3 and is Ready.
            Run("wait 1.5");
            Assert.Equal("Stage 3", Text("StageId"));
            Assert.Equal(GameState.Ready, Get<GameProgress>("GameProgress").CurrentState.Value);

            // Back home the fade-out runs; choosing at once fades in and stays until Main loads.
            Run("load Home", "wait 0.2", "tap Stage3", "tap OkButton", "wait 0.9");
            Assert.True(Find("Fade").activeSelf);
            Assert.True(Get<CanvasGroup>("Fade").alpha > 0.8f);
        }

        [Fact]
        public void TheRewardVideoUnlocksALockedStage()
        {
            Start();
            // Stage7 is locked in a fresh save, so its ad button is shown.
            Run("wait 1.1", "tap TitleButton", "wait 3", "tap Stage7", "wait 0.2", "tap AdButton", "wait 0.2");
            Assert.Contains("Adfurikun: reward video played to the end", Output);
            // A completed reward video saves the stage as playable, clears the selection and hides
            // the ad button.
            Assert.Equal(1, PlayerPrefs.GetInt("CanPlay7"));
            Assert.Equal(-1, Get<StageSelector>("StageSelector").CurrentStageId.Value);
            Assert.False(Find("AdButton").activeSelf);
        }

        [Fact]
        public void TheReviewPromptOpensTheStoreOnceAndNeverAgain()
        {
            Start();
            // ShowReview is set before each load because the test needs the prompt to be asked for
            // each time.
            HomePresenter.ShowReview = true;
            Run("load Home", "wait 0.1");
            Assert.True(Find("ReviewCanvas").activeSelf);
            Run("tap ReviewReturnButton");
            Assert.False(Find("ReviewCanvas").activeSelf);

            HomePresenter.ShowReview = true;
            Run("load Home", "wait 0.1", "tap ReviewButton");
            Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.game", Output);
            Assert.False(Find("ReviewCanvas").activeSelf);

            // Even when asked for, the prompt stays hidden once the store button has been used.
            HomePresenter.ShowReview = true;
            Run("load Home", "wait 0.1");
            Assert.False(Find("ReviewCanvas").activeSelf);
        }

        [Fact]
        public void TheInterstitialPlaysOnEverySecondReturnButNotWithTheReview()
        {
            Start();
            string played = "Adfurikun: interstitial video played";
            // Start has already loaded Home once, so these are the second to sixth loads.
            bool[] shown = new bool[5];
            for (int i = 0; i < 5; i++)
            {
                HomePresenter.ShowReview = i == 3;
                Run("load Home", "wait 0.1");
                shown[i] = Output.Contains(played);
            }
            // Interstitials play on the second and fifth loads of the loop. The fourth, which
            // shows the review, has none.
            Assert.Equal(new[] { false, true, false, false, true }, shown);
        }

        [Fact]
        public void StoreButtonOpensTheDevelopersPage()
        {
            Start();
            Run("tap StoreButton");
            Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=Example+Developer", Output);
        }

        /// <summary>
        /// Japanese has its own texts and TitleLogo sprite. French expects the English texts and
        /// the TitleLogoEnglish sprite.
        /// </summary>
        [Theory]
        [InlineData(SystemLanguage.Japanese, "ステージ", "ステージを選んでください", "TitleLogo", "解放済み", "ステージ 1 クリアで解放")]
        [InlineData(SystemLanguage.French, "Stage", "Select a stage", "TitleLogoEnglish", "Playable", "Need：Stage 1 Clear")]
        public void TextsAndLogoFollowTheLanguage(SystemLanguage language, string title, string description, string logo, string playable, string locked)
        {
            Start(language: language);
            Run("wait 0.1");
            Assert.Equal(title, Text("StageTitle"));
            Assert.Equal(description, Text("StageDescription"));
            Assert.Equal(logo, Get<Image>("TitleLogo").sprite.name);

            // In a fresh save Stage1 is playable and Stage2 waits for a stage 1 clear.
            Run("wait 1.1", "tap TitleButton", "wait 3", "tap Stage1", "wait 0.2");
            Assert.Equal(playable, Text("StageDescription"));
            Run("tap Stage2", "wait 0.2");
            Assert.Equal(locked, Text("StageDescription"));
        }
    }
}
