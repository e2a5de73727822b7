/*
 * Runs the home scene: a title menu and a stage-select menu slide horizontally between on-screen
 * and off-screen positions, following CurrentState. Static fields keep their values across scene
 * loads. IsFirst makes only the first visit open on the title; each later visit opens on select
 * behind a fade. adCount spaces out interstitial ads, and ShowReview, which a stage clear sets,
 * opens a one-time review prompt. Awake sets the starting layout and the ad; Start wires the
 * prompt and the slide animations.
 */
using Rhythm.Model.System;
using Rhythm.View.UI;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Zenject;
using System.Collections;
using System.Linq;

namespace Rhythm.Presenter.System
{
    public class HomePresenter : MonoBehaviour
    {
        [SerializeField] private GameObject titleMenu;
        [SerializeField] private GameObject selectMenu;
        [Inject] private StageSelector stageSelector;
        public ReactiveProperty<HomeState> CurrentState { get; private set; }
        [SerializeField] private FadeTransition fadeTransition;
        public static bool IsFirst = true;
        
        private AdfurikunMovieInterstitialUtility cacheAdfurikunMovieInterstitialUtility;
        /// <summary>
        /// FindObjectOfType searches the loaded scenes on first use, so an ad utility object must
        /// exist before Awake runs.
        /// </summary>
        private AdfurikunMovieInterstitialUtility adfurikunMovieInterstitialUtility { get { return cacheAdfurikunMovieInterstitialUtility ?? (cacheAdfurikunMovieInterstitialUtility = FindObjectOfType<AdfurikunMovieInterstitialUtility>()); } }
        private static int adCount = 0;
        public static bool ShowReview = false;
        [SerializeField] private GameObject reviewCanvas;
        [SerializeField] private Button reviewButton;
        [SerializeField] private Button returnButton;

        private void Awake()
        {
            // The frame rate is capped at 60 because PlayerTransformPresenter moves the player a
            // fixed amount per frame, so the cap sets the movement speed.
            Application.targetFrameRate = 60;
            adfurikunMovieInterstitialUtility.initializeMovieInterstitial();
            if (IsFirst)
            {
                titleMenu.transform.localPosition = Vector3.zero;
                // On the first visit the title is centred and the select menu waits one screen
                // width to the right, where the Title-state tween also sends it.
                selectMenu.transform.localPosition = new Vector3(ScreenSize.Width(), 0.0f, 0.0f);
                CurrentState = new ReactiveProperty<HomeState>(HomeState.Title);
                IsFirst = false;
            }
            else
            {
                selectMenu.transform.localPosition = Vector3.zero;
                // On a return visit the select menu is centred and the title waits one screen
                // width to the left, matching the Select-state tween.
                titleMenu.transform.localPosition = new Vector3(-ScreenSize.Width(), 0.0f, 0.0f);
                CurrentState = new ReactiveProperty<HomeState>(HomeState.Select);
                fadeTransition.gameObject.SetActive(true);
                // An ad plays on every second return, and never on a visit that shows the review
                // prompt; adCount is static so it counts across scene loads, and restarts at -1
                // so that the count below leaves it at 0 after an ad.
                if (adCount > 0 && !ShowReview)
                {
                    StartCoroutine(CoPlayVideo());
                    adCount = -1;
                }
                adCount++;
            }
        }

        private IEnumerator CoPlayVideo()
        {
            // Checks the ad readiness once per frame and plays the ad as soon as it is prepared.
            yield return new WaitWhile(() => !adfurikunMovieInterstitialUtility.isPreparedMovieInterstitial());
            adfurikunMovieInterstitialUtility.playMovieInterstitial();
        }

        private void Start()
        {
            Initialize();
        }

        private void Update()
        {
        }

        private void Initialize()
        {
            // Awake has already read ShowReview for the ad decision before this clears it, which
            // keeps the ad and the prompt off the same visit. A stored Review of 1 hides the
            // prompt for good.
            if (ShowReview && PlayerPrefs.GetInt("Review", 0) == 0)
            {
                reviewCanvas.SetActive(true);
                reviewButton.onClick.AddListener(() =>
                {
                    PlayerPrefs.SetInt("Review", 1);
                    reviewCanvas.SetActive(false);
                    // Only the review button stores Review as 1, so choosing return lets the
                    // prompt come back after a later fifth-stage clear.
                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
                });
                returnButton.onClick.AddListener(() =>
                {
                    reviewCanvas.SetActive(false);
                    reviewCanvas.GetComponent<AudioSource>().Play();
                });
                ShowReview = false;
            }
            if (fadeTransition.gameObject.activeSelf)
            {
                fadeTransition.FadeOut(1.0f);
            }
            // Skip(1) ignores the starting value, since Awake already placed both menus for it;
            // only later changes start the one-second eased slides.
            CurrentState
                .Skip(1)
                .Subscribe(currentState =>
                {
                    if (currentState == HomeState.Title)
                    {
                        // Going back to the title passes -1 to the stage selector, which marks no
                        // stage as chosen.
                        stageSelector.SetStageId(-1);
                        LeanTween.moveLocalX(titleMenu.gameObject, 0.0f, 1.0f).setEaseInOutQuint();
                        LeanTween.moveLocalX(selectMenu.gameObject, ScreenSize.Width(), 1.0f).setEaseInOutQuint();
                    }
                    else
                    {
                        LeanTween.moveLocalX(selectMenu.gameObject, 0.0f, 1.0f).setEaseInOutQuint();
                        LeanTween.moveLocalX(titleMenu.gameObject, -ScreenSize.Width(), 1.0f).setEaseInOutQuint();
                    }
                });
            stageSelector.IsSelected
                .Where(isSelected => isSelected)
                .Subscribe(_ =>
                {
                });
        }

        /// <summary>
        /// Switches between the two states; setting the value starts the matching slide through the
        /// subscription in Initialize.
        /// </summary>
        public void ChangeState()
        {
            if (CurrentState.Value == HomeState.Title)
            {
                CurrentState.Value = HomeState.Select;
            }
            else
            {
                CurrentState.Value = HomeState.Title;
            }
        }

        public void OpenStore()
        {
            Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Developer");
        }
    }
}
