/*
 * Flashes the screen and plays a shutter sound when the game enters Result, just after asking
 * Unity to save a screenshot. The flash runs as one LeanTween sequence of steps in order.
 */
using Rhythm.Model.System;
using Rhythm.View.UI;
using UniRx;
using UnityEngine;
using Zenject;

namespace Rhythm.Presenter.UI
{
    [RequireComponent(typeof(FadeTransition))]
    public class ScreenShotPresenter : MonoBehaviour 
    {
        private FadeTransition cacheFadeTransition;
        private FadeTransition fadeTransition { get { return cacheFadeTransition ?? (cacheFadeTransition = GetComponent<FadeTransition>()); } }
        [Inject] private GameProgress gameProgress;
        private AudioSource cacheAudioSource;
        private AudioSource audioSource { get { return cacheAudioSource ?? (cacheAudioSource = GetComponent<AudioSource>()); } }

        private void Start()
        {
            Initialize();
        }
        
        private void Update()
        {
        }
        
        private void Initialize()
        {
            gameProgress.CurrentState
                .Where(currentState => currentState == GameState.Result)
                .Subscribe(_ =>
                {
                    // Unity writes the capture at the end of the frame to "screenshot.png", so it
                    // shows the screen before the flash below begins.
                    Application.CaptureScreenshot("screenshot.png");
                    // Float steps are delays and action steps run at once. At 0.5 s the fade-in
                    // starts and the sound plays; at 0.7 s the fade-out starts, 0.2 s after the
                    // fade-in began, which is longer than the 0.13 passed to FadeIn.
                    LTSeq seq = LeanTween.sequence();
                    seq.append(0.5f);
                    seq.append(() => { fadeTransition.FadeIn(0.13f); });
                    seq.append(() => { audioSource.Play(); });
                    seq.append(0.2f);
                    seq.append(() => { fadeTransition.FadeOut(0.13f); });
                });
        }
    }
}
