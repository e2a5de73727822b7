/*
 * Builds the Main scene: game progress and recorder, music, the two touch areas, the player with
 * its collider, the camera and two background tiles, the run's UI, the result's share buttons, the
 * flash and touch effects. GimmickInstantiationPresenter receives ten obstacle templates from the
 * local Gimmick function, together with a goal template, the background tiles and sprites.
 * GameProgress, PlayerTransform and the music AudioSource are bound only after every object
 * exists, and then Inject runs, so the whole list of templates is built before injection.
 */
using System.Collections.Generic;
using System.Linq;
using Rhythm.Model.System;
using Rhythm.Presenter.Entity;
using Rhythm.Presenter.System;
using Rhythm.Presenter.UI;
using Rhythm.View.Entity;
using Rhythm.View.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// The run: the player, the obstacles of the chosen stage, and the game's UI.
    /// </summary>
    internal static class MainScene
    {
        public static void Build()
        {
            SceneBuilder scene = new SceneBuilder();
            // One named clip is shared by PlayerCollisionPresenter and StartButtonPresenter.
            AudioClip clearSound = new AudioClip { name = "clear" };

            GameObject progress = scene.Make("GameProgress");
            GameProgress gameProgress = Add<GameProgress>(progress);
            Add<GameRecorder>(progress);
            AudioSource music = Add<AudioSource>(scene.Make("Music"));

            // The touch areas: the right half of the screen jumps, the left half shrinks.
            GameObject rightButton = scene.Make("RightButton", null, 270f, 0f);
            GameObject leftButton = scene.Make("LeftButton", null, -270f, 0f);
            Add<AudioSource>(rightButton);
            Add<AudioSource>(leftButton);
            // The player's box stands on its feet, so that shrinking lowers its top.
            GameObject player = scene.Make("Player");
            PlayerTransform playerTransform = Add<PlayerTransform>(player);
            // The EventTriggers added here on the two touch areas go to the player's presenter;
            // Program.Tap fires their PointerDown entries, so tapping RightButton or LeftButton
            // reaches the player.
            Add<PlayerTransformPresenter>(player, ("rightButton", Add<EventTrigger>(rightButton)), ("leftButton", Add<EventTrigger>(leftButton)));
            Add<PlayerCollision>(player);
            Add<PlayerCollisionPresenter>(player, ("audioClip", clearSound));
            Add<Animator>(player);
            Add<AudioSource>(player);
            Add<Rigidbody2D>(player);
            // With offset 0.5 and height 1, the box runs from 0 to 1 above the player's origin.
            Add<BoxCollider2D>(player, ("size", new Vector2(0.1f, 1f)), ("offset", new Vector2(0f, 0.5f)));

            GameObject mainCamera = scene.Make("Main Camera");
            mainCamera.transform.localPosition = new Vector3(3f, 1f, -10f);
            Add<Camera>(mainCamera);
            Add<PlayerFollow>(mainCamera);
            List<SpriteRenderer> backgrounds = new List<SpriteRenderer>();
            // Tile 1 sits at x 0 and tile 2 at 7.68; both renderers go into the list handed to
            // GimmickInstantiationPresenter, together with three Background sprites.
            for (int i = 0; i < 2; i++)
            {
                GameObject tile = scene.Make("Background" + (i + 1), null, 7.68f * i, 0f);
                backgrounds.Add(Add<SpriteRenderer>(tile));
                Add<BackgroundPresenter>(tile);
            }

            // The debugger starts inactive with two AudioSources of its own; the same instance
            // goes to StartButtonPresenter and GimmickInstantiationPresenter, and the activate
            // command can switch it on.
            GameObject touchDebuger = scene.Make("TouchDebuger");
            TouchDebuger debuger = Add<TouchDebuger>(touchDebuger, ("testSouces1", Add<AudioSource>(touchDebuger)), ("testSouces2", Add<AudioSource>(touchDebuger)));
            touchDebuger.SetActive(false);

            GameObject startButton = scene.Make("StartButton", null, 0f, -300f);
            Add<StartButtonPresenter>(startButton, ("startButton", Add<Button>(startButton)), ("audioClip", clearSound), ("TouchDebuger", debuger));

            // This fade is shared by all three ReturnButtonPresenters: retire, life return and
            // result return.
            GameObject fade = scene.Make("Fade");
            Add<CanvasGroup>(fade);
            FadeTransition fadeTransition = Add<FadeTransition>(fade, ("fadeMode", FadeMode.Alpha));
            fade.SetActive(false);

            GameObject pauseCanvas = scene.Make("PauseCanvas");
            Button resumeButton = Add<Button>(scene.Make("ResumeButton", pauseCanvas, 0f, 200f));
            GameObject retire = scene.Make("RetireButton", pauseCanvas, 0f, -200f);
            Button retireButton = Add<Button>(retire);
            Add<ReturnButtonPresenter>(retire, ("fadeTransition", fadeTransition));
            // The pause canvas starts hidden; PauseButtonPresenter gets it with its resume and
            // retire buttons.
            pauseCanvas.SetActive(false);
            GameObject pauseButton = scene.Make("PauseButton", null, 450f, 850f);
            Add<Button>(pauseButton);
            Add<PauseButtonPresenter>(pauseButton, ("pauseCanvas", pauseCanvas), ("resumeButton", resumeButton), ("retireButton", retireButton));

            GameObject percent = scene.Make("Percent", null, 0f, 850f);
            Add<Text>(percent, ("text", "0%"));
            PercentTextPresenter percentTextPresenter = Add<PercentTextPresenter>(percent);

            GameObject touch = scene.Make("TouchText", null, 0f, -500f);
            Text touchText = Add<Text>(touch, ("text", "タップでスタート"));
            Add<CanvasGroup>(touch);
            Add<FlashAnimation>(touch);
            // The cure and life return buttons start hidden and go to LifeTextPresenter as its
            // adButton and returnButton, along with the tap-to-start text.
            GameObject cure = scene.Make("CureButton", null, 0f, -650f);
            Button cureButton = Add<Button>(cure);
            Add<CureButtonPresenter>(cure);
            cure.SetActive(false);
            GameObject lifeReturn = scene.Make("LifeReturnButton", null, 0f, -800f);
            Button lifeReturnButton = Add<Button>(lifeReturn);
            Add<ReturnButtonPresenter>(lifeReturn, ("fadeTransition", fadeTransition));
            lifeReturn.SetActive(false);
            GameObject life = scene.Make("Life", null, -350f, 850f);
            Add<Text>(life, ("text", "20 / 20"));
            Add<LifeTextPresenter>(life, ("touchText", touchText), ("adButton", cureButton), ("returnButton", lifeReturnButton));
            GameObject timeCounter = scene.Make("TimeCounter", null, -350f, 780f);
            Add<Text>(timeCounter);
            Add<TimeCounterPresenter>(timeCounter);

            GameObject continueCounter = scene.Make("ContinueCounter", null, 350f, 780f);
            // These texts hold {0} placeholders for the values the components put in.
            Add<Text>(continueCounter, ("text", "Continue {0}"));
            Add<ContinueCounter>(continueCounter);
            Add<ContinueCounterPresenter>(continueCounter);
            GameObject creatorScore = scene.Make("CreatorScore", null, 0f, 700f);
            Add<Text>(creatorScore, ("text", "Creator Score {0}"));
            Add<CreatorScore>(creatorScore);
            GameObject stageId = scene.Make("StageId", null, 0f, 780f);
            Add<Text>(stageId, ("text", "Stage {0}"));
            Add<StageIdText>(stageId);

            GameObject clearText = scene.Make("ClearText", null, 0f, 300f);
            // Scale zero and alpha zero keep the clear text invisible until its presenter shows
            // it.
            clearText.transform.localScale = Vector3.zero;
            Add<Text>(clearText, ("text", "Clear!"));
            Add<CanvasGroup>(clearText, ("alpha", 0f));
            Add<ClearTextPresenter>(clearText);
            GameObject kamifubuki = scene.Make("Kamifubuki");
            // White with alpha zero, so the confetti sprite starts invisible.
            Add<SpriteRenderer>(kamifubuki, ("color", new Color(1f, 1f, 1f, 0f)));
            Add<KamifubukiPresenter>(kamifubuki);

            // The share buttons start below the screen and move up when the result shows.
            GameObject resultCanvas = scene.Make("ResultCanvas");
            Add<ResultCanvasPresenter>(resultCanvas);
            MoveAnimation twitterMove = null;
            // Each button starts at y -1440 and moves to its end place after its delay: Facebook
            // to (-200, -520) after 1.1, Twitter to (200, -520) after 1.3, Video to (0, -670)
            // after 1.5.
            foreach ((ShareType shareType, float x, float y, float delay) in new[] { (ShareType.Facebook, -200f, -520f, 1.1f), (ShareType.Twitter, 200f, -520f, 1.3f), (ShareType.Video, 0f, -670f, 1.5f) })
            {
                GameObject share = scene.Make(shareType + "Button", resultCanvas, x, -1440f);
                Add<Button>(share);
                MoveAnimation move = Add<MoveAnimation>(share, ("to", new Vector3(x, y, 0f)), ("delayTime", delay));
                // Twitter comes before Video in the array, so twitterMove is already set when the
                // Video presenter is made; put in another order, Video would get null.
                twitterMove = shareType == ShareType.Twitter ? move : twitterMove;
                // Without recording, the video button hides and the Twitter button takes its place.
                Add<ShareButtonPresenter>(share, ("shareType", shareType), ("animation2", shareType == ShareType.Video ? twitterMove : null));
            }
            GameObject resultReturn = scene.Make("ResultReturnButton", resultCanvas, 0f, -850f);
            Add<Button>(resultReturn);
            Add<ReturnButtonPresenter>(resultReturn, ("fadeTransition", fadeTransition));
            // The result return button grows to 1.2 times its size after a delay of 2.
            Add<AppealAnimation>(resultReturn, ("to", Vector3.one * 1.2f), ("delayTime", 2f));

            // The flash has its own transparent canvas and FadeTransition, separate from the
            // shared fade.
            GameObject flash = scene.Make("Flash");
            Add<CanvasGroup>(flash, ("alpha", 0f));
            Add<FadeTransition>(flash, ("fadeMode", FadeMode.Alpha));
            Add<ScreenShotPresenter>(flash);
            Add<AudioSource>(flash);
            // The right effect is the jump one and the left effect is not, matching the touch
            // areas.
            foreach ((string name, bool jumpMode) in new[] { ("RightEffect", true), ("LeftEffect", false) })
            {
                GameObject effect = scene.Make(name);
                Add<TouchEffector>(effect).JumpMode = jumpMode;
                Add<Animator>(effect);
            }
            Add<AdfurikunMovieRewardUtility>(scene.Make("Ads"));

            // The gimmick list holds ids 1 to 10, the sprites are named Background1 to
            // Background3, and the goal is a collider 20 tall centred on its origin.
            Add<GimmickInstantiationPresenter>(scene.Make("GimmickInstantiation"), ("GimmickList", Enumerable.Range(1, 10).Select(Gimmick).ToList()),
                ("BackgroundList", backgrounds), ("SpriteList", Enumerable.Range(1, 3).Select(id => new Sprite { name = "Background" + id }).ToList()),
                ("goal", PlayerLoop.Prefab(Box(scene.Make("Goal"), 20f, 0f))), ("TouchDebuger", debuger), ("percentTextPresenter", percentTextPresenter));

            // These instances are bound before Inject, so injected members of the scene's objects
            // receive them.
            scene.Container.BindInstance(gameProgress);
            scene.Container.BindInstance(playerTransform);
            scene.Container.BindInstance(music);
            scene.Inject();

            // Called for ids 1 to 10 while the gimmick list is built, so all templates exist
            // before Inject.
            GimmickPresenter Gimmick(int id)
            {
                GameObject gimmick = scene.Make("Gimmick" + id);
                GimmickPresenter presenter = Add<GimmickPresenter>(gimmick);
                // Id 3 also gets the enemy movement and id 4 the Koumori one.
                if (id == 3)
                {
                    Add<EnemyTransform>(gimmick);
                    Add<EnemyTransformPresenter>(gimmick);
                }
                else if (id == 4)
                {
                    Add<KoumoriTransform>(gimmick);
                    Add<KoumoriTransformPresenter>(gimmick);
                }
                // Ids 1 to 4 get only the low box, 5 to 7 only the overhead box, and 8 to 10 both,
                // with the overhead one on a child. Against the player's box of 0 to 1, the low
                // box spans 0 to 0.4, the overhead box of 5 to 7 spans 0.7 to 2.7, and the child
                // box of 8 to 10 spans 1.2 to 3.2.
                if (id <= 4 || id >= 8)
                {
                    // Low: only a jump clears it.
                    Box(gimmick, 0.4f, 0.2f);
                }
                if (id >= 8)
                {
                    // Low and overhead: only a jump and a shrink at once clear it.
                    Box(scene.Make("Top", gimmick), 2f, 2.2f);
                }
                else if (id >= 5)
                {
                    // Overhead: only a shrink clears it.
                    Box(gimmick, 2f, 1.7f);
                }
                // The gimmick goes through PlayerLoop.Prefab before it is returned; Inject later
                // reaches only those made objects still listed in PlayerLoop.Objects.
                PlayerLoop.Prefab(gimmick);
                return presenter;
            }
        }

        /// <summary>
        /// Adds a collider 0.1 wide with the given height, centred that far above the origin, and
        /// returns the object so that calls can nest.
        /// </summary>
        private static GameObject Box(GameObject gameObject, float height, float centre)
        {
            Add<BoxCollider2D>(gameObject, ("size", new Vector2(0.1f, height)), ("offset", new Vector2(0f, centre)));
            return gameObject;
        }
    }
}
