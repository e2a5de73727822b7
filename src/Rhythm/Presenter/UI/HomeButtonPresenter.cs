/*
 * A button that returns the home screen from stage select to the title, playing its own click
 * sound when it acts.
 */
using Rhythm.Presenter.System;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Rhythm.Presenter.UI
{
    public class HomeButtonPresenter : MonoBehaviour 
    {
        private Button cacheHomeButton;
        private Button homeButton { get { return cacheHomeButton ?? (cacheHomeButton = GetComponent<Button>()); } }
        [Inject] private HomePresenter homePresenter;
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
            homeButton.onClick.AddListener(() =>
            {
                // Clicks are ignored on the title and while any LeanTween tween is running;
                // isTweening() with no arguments checks all tweens, which covers the one-second
                // menu slide. The sound plays only when the change goes through.
                if (homePresenter.CurrentState.Value == HomeState.Select && !LeanTween.isTweening())
                {
                    homePresenter.ChangeState();
                    audioSource.Play();
                }
            });
        }
    }
}
