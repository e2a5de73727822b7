/*
 * Builds the Home scene in code: a title menu, a select menu whose twenty stage discs sit in a
 * four-column grid, a hidden fade and review prompt, the ad utilities, a StageSelector, a
 * HomePresenter and the home player. Each presenter gets its views through the named fields passed
 * to Add. StageSelector and HomePresenter are bound into the container only after every object
 * exists, and Inject runs last so that every object made here can receive them.
 */
using Rhythm.Model.System;
using Rhythm.Presenter.Entity;
using Rhythm.Presenter.System;
using Rhythm.Presenter.UI;
using Rhythm.View.Entity;
using Rhythm.View.UI;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// The home screen: the title menu, the stage select menu with its 20 discs, and the review
    /// prompt.
    /// </summary>
    internal static class HomeScene
    {
        public static void Build()
        {
            SceneBuilder scene = new SceneBuilder();

            // Positions under the menus are in units of the 1080 x 1920 reference layout that
            // Program.Tap scales to the screen, so the title button sits 500 below the centre.
            GameObject titleMenu = scene.Make("TitleMenu");
            GameObject titleButton = scene.Make("TitleButton", titleMenu, 0f, -500f);
            Add<Button>(titleButton);
            Add<AudioSource>(titleButton);
            Add<TitleButtonPresenter>(titleButton);
            // Above its resting height of 360, so that it drops in on the first visit.
            GameObject titleLogo = scene.Make("TitleLogo", titleMenu, 0f, 1200f);
            Add<Image>(titleLogo, ("sprite", new Sprite { name = "TitleLogo" }));
            Add<ImageLocalizer>(titleLogo, ("englishImage", new Sprite { name = "TitleLogoEnglish" }));
            Add<TitleImagePresenter>(titleLogo);
            // The store button gets no presenter of its own; its click is wired to
            // HomePresenter.OpenStore once that presenter exists further down.
            Button storeButton = Add<Button>(scene.Make("StoreButton", titleMenu, 0f, -800f));

            GameObject selectMenu = scene.Make("SelectMenu");
            GameObject homeButton = scene.Make("HomeButton", selectMenu, -400f, 800f);
            Add<Button>(homeButton);
            Add<AudioSource>(homeButton);
            Add<HomeButtonPresenter>(homeButton);
            // Discs fill four columns and five rows, 270 apart across and 240 down: stage 1 sits
            // at (-405, 360), stage 6 at column 1, row 1, so (-135, 120), and stage 20 at (405,
            // -600).
            for (int stageId = 1; stageId <= 20; stageId++)
            {
                // Small and 120 below their place, so that they grow in.
                GameObject disc = scene.Make("Stage" + stageId, selectMenu, -405f + 270f * ((stageId - 1) % 4), 360f - 240f * ((stageId - 1) / 4));
                disc.transform.localScale = Vector3.one * 0.1f;
                Add<AudioSource>(disc);
                // The disc's own Button is added inside the argument list, and its Light and
                // ClearLight children each get an Image that the presenter takes by field name.
                Add<StageButtonPresenter>(disc, ("stageId", stageId), ("cdButton", Add<Button>(disc)),
                    ("lightImage", Add<Image>(scene.Make("Light", disc))), ("clearLightImage", Add<Image>(scene.Make("ClearLight", disc))));
            }
            // The OK and ad buttons share one spot, and both go to SelectButtonPresenter.
            Button okButton = Add<Button>(scene.Make("OkButton", selectMenu, 0f, -800f));
            Button adButton = Add<Button>(scene.Make("AdButton", selectMenu, 0f, -800f));
            GameObject stageTitle = scene.Make("StageTitle", selectMenu, 0f, 600f);
            // The Japanese text is the default and TextLocalizer holds the English one; field
            // names given to Add must match exactly, or Set throws MissingFieldException.
            Text title = Add<Text>(stageTitle, ("text", "ステージ"));
            Add<TextLocalizer>(stageTitle, ("EnglishText", "Stage"));
            GameObject stageDescription = scene.Make("StageDescription", selectMenu, 0f, -600f);
            Text description = Add<Text>(stageDescription, ("text", "ステージを選んでください"));
            Add<TextLocalizer>(stageDescription, ("EnglishText", "Select a stage"));

            // One fade, started inactive, is shared by SelectButtonPresenter and HomePresenter.
            GameObject fade = scene.Make("Fade");
            Add<CanvasGroup>(fade);
            FadeTransition fadeTransition = Add<FadeTransition>(fade, ("fadeMode", FadeMode.Alpha));
            fade.SetActive(false);
            Add<SelectButtonPresenter>(selectMenu, ("okButton", okButton), ("adButton", adButton), ("fadeTransition", fadeTransition));
            Add<MessagePresenter>(selectMenu, ("title", title), ("description", description));

            GameObject reviewCanvas = scene.Make("ReviewCanvas");
            Add<AudioSource>(reviewCanvas);
            Button reviewButton = Add<Button>(scene.Make("ReviewButton", reviewCanvas, 0f, 0f));
            Button reviewReturnButton = Add<Button>(scene.Make("ReviewReturnButton", reviewCanvas, 0f, -300f));
            reviewCanvas.SetActive(false);

            GameObject ads = scene.Make("Ads");
            Add<AdfurikunMovieInterstitialUtility>(ads);
            Add<AdfurikunMovieRewardUtility>(ads);
            StageSelector stageSelector = Add<StageSelector>(scene.Make("StageSelector"));
            HomePresenter homePresenter = Add<HomePresenter>(scene.Make("HomePresenter"), ("titleMenu", titleMenu), ("selectMenu", selectMenu),
                ("fadeTransition", fadeTransition), ("reviewCanvas", reviewCanvas), ("reviewButton", reviewButton), ("returnButton", reviewReturnButton));
            storeButton.onClick.AddListener(homePresenter.OpenStore);

            GameObject player = scene.Make("Player", null, -2.5f, -3f);
            Add<PlayerTransform>(player);
            Add<HomePlayerTransformPresenter>(player);

            scene.Container.BindInstance(stageSelector);
            scene.Container.BindInstance(homePresenter);
            scene.Inject();
        }
    }
}
