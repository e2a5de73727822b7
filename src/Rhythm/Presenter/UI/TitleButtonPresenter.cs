/*
 * Hooks the attached Button so that a click on the title screen advances the injected
 * HomePresenter's state and plays the attached AudioSource.
 */
using UnityEngine;
using UnityEngine.UI;
using Rhythm.Presenter.System;
using Zenject;

namespace Rhythm.Presenter.UI
{
    public class TitleButtonPresenter : MonoBehaviour
    {
        private Button cacheTitleButton;
        private Button titleButton
        {
            get
            {
                // Looks the Button up on first use and reuses it afterwards.
                return cacheTitleButton ?? (cacheTitleButton = GetComponent<Button>());
            }
        }

        [Inject]
        private HomePresenter homePresenter;

        private AudioSource cacheAudioSource;
        private AudioSource audioSource
        {
            get
            {
                return cacheAudioSource ?? (cacheAudioSource = GetComponent<AudioSource>());
            }
        }

        void Start()
        {
            Initialize();
        }

        void Update()
        {

        }

        void Initialize()
        {
            titleButton.onClick.AddListener(() =>
            {
                // A click does nothing outside the Title state or while any LeanTween tween is
                // running.
                if (homePresenter.CurrentState.Value == HomeState.Title && LeanTween.isTweening() == false)
                {
                    homePresenter.ChangeState();
                    audioSource.Play();
                }
            });
        }
    }
}
