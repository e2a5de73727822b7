/*
 * Shows the player's progress through the stage as a whole percentage and hides itself when the
 * stage is cleared.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Zenject;
using Rhythm.View.Entity;
using Rhythm.Model.System;

namespace Rhythm.Presenter.UI {
    public class PercentTextPresenter : MonoBehaviour {

        private Text cacheText;
        private Text text {
            get { return cacheText ?? (cacheText = GetComponent<Text>()); }
        }

        [Inject] private PlayerTransform playerTransform;

        [Inject] private GameProgress gameProgress;
        
        private float goalPosition = 1f;
        
        // Use this for initialization
        void Start() {
            Initialize();
        }

        // Update is called once per frame
        void Update() {

        }

        private void Initialize() {

            playerTransform.CurrentPosition.Subscribe(currentPosition => {
                // Floors the ratio of the player's x to the goal: a goal of 50 and x of 37.6 give
                // 75.2, shown as "75%". Until SetGoalPosition is called the goal stays 1, so x
                // itself is scaled by 100.
                text.text = Mathf.FloorToInt((currentPosition.x / goalPosition) * 100) + "%";
            });
            
            gameProgress.CurrentState.Where(currentState => currentState == GameState.Clear)
                .Subscribe(_ => {
                    gameObject.SetActive(false);
                });
            
        }

        /// <summary>
        /// Only changes the divisor for later updates. Text already shown keeps the old value until
        /// CurrentPosition emits again.
        /// </summary>
        public void SetGoalPosition(float goalPosition) {
            
            this.goalPosition = goalPosition;
            
        }
    }

}
