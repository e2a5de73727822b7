/*
 * Pauses and resumes play from the button on this GameObject. Pausing stops the injected audio
 * source, shows pauseCanvas and sets Time.timeScale to 0, which freezes time-scaled updates and
 * timers. Resume undoes all three. The button hides itself once GameProgress reports Clear.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Zenject;
using Rhythm.Model.System;

namespace Rhythm.Presenter.UI {
    public class PauseButtonPresenter : MonoBehaviour {

        [Inject] private AudioSource audioSource;

        private Button cachePauseButton;

        private Button pauseButton {
            get { return cachePauseButton ?? (cachePauseButton = GetComponent<Button>()); }
        }

        [SerializeField] private GameObject pauseCanvas;

        [SerializeField] private Button resumeButton;
        [SerializeField] private Button retireButton;

        [Inject] private GameProgress gameProgress;
        
        // Use this for initialization
        void Start() {
            Initialize();
        }

        // Update is called once per frame
        void Update() {

        }

        private void Initialize() {

            pauseButton.onClick.AddListener(() => {
                audioSource.Pause();
                pauseCanvas.SetActive(true);
                // timeScale is global and survives scene loads. ReturnButtonPresenter resets it to
                // 1 after going home, using a timer that ignores the time scale so it still fires
                // while paused.
                Time.timeScale = 0;
                
            });

            retireButton.onClick.AddListener(() => { });

            resumeButton.onClick.AddListener(() => {
                audioSource.Play();
                pauseCanvas.SetActive(false);
                Time.timeScale = 1;
            });

            // Hiding the button on Clear means the pause screen cannot be opened after the stage
            // is finished.
            gameProgress.CurrentState.Where(currentState => currentState == GameState.Clear)
                .Subscribe(_ => {
                    gameObject.SetActive(false);
                });
        }
        
    }

}
