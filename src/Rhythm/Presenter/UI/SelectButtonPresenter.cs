/*
 * Drives the stage-select confirm and reward-ad buttons. On each StageSelector id change it shows
 * the OK button for unlocked stages, and the ad button for locked ones when a reward movie is
 * ready. OK stores the stage in the static GimmickInstantiationPresenter.StageId and loads Main
 * after a fade. The ad button plays a movie, and MovieRewardCallback unlocks the remembered stage
 * only when playback reports FinishedPlaying.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Zenject;
using UnityEngine.SceneManagement;
using Rhythm.Model.System;
using Rhythm.View.UI;
using Rhythm.Presenter.System;

namespace Rhythm.Presenter.UI {
    public class SelectButtonPresenter : MonoBehaviour {

        [SerializeField] private Button okButton;
        
        [SerializeField] private Button adButton;
        
        private AdfurikunMovieRewardUtility cacheAdfurikunMovieRewardUtility;
        private AdfurikunMovieRewardUtility adfurikunMovieRewardUtility {
            get { return cacheAdfurikunMovieRewardUtility ?? (cacheAdfurikunMovieRewardUtility = FindObjectOfType<AdfurikunMovieRewardUtility>()); }
        }
        
        /// <summary>
        /// Holds the stage waiting for an ad reward. It is set back to -1 once the reward is
        /// granted.
        /// </summary>
        private int cacheStageId;

        [SerializeField] private FadeTransition fadeTransition;

        [Inject] private StageSelector stageSelector;
        // Use this for initialization
        void Start() {
            Initialize();
        }

        // Update is called once per frame
        void Update() {

        }

        private void Initialize() {

            stageSelector.CurrentStageId.Subscribe(currentStageId => {
                if (currentStageId != -1)
                {
                    // Both buttons test the same "CanPlay<id>" flag, so at most one of them is
                    // active for a stage.
                    okButton.gameObject.SetActive(PlayerPrefs.GetInt("CanPlay" + currentStageId, 0) == 1);
                    adButton.gameObject.SetActive(PlayerPrefs.GetInt("CanPlay" + currentStageId, 0) != 1 && adfurikunMovieRewardUtility.isPreparedMovieReward());
                }
                else
                {
                    okButton.gameObject.SetActive(false);
                    adButton.gameObject.SetActive(false);
                }
            });
            
            okButton.onClick.AddListener(() => {
                stageSelector.SelectStage();
                fadeTransition.gameObject.SetActive(true);
                fadeTransition.FadeIn(1f);
                // This is set before leaving the scene because a static field outlives the scene
                // load. ShareButtonPresenter reads it later to name the cleared stage.
                GimmickInstantiationPresenter.StageId = stageSelector.CurrentStageId.Value;
                // Unlike the return button, this timer uses the default, time-scaled scheduler.
                Observable.Timer(TimeSpan.FromSeconds(1))
                    .Subscribe(_ => {
                        SceneManager.LoadScene("Main");
                    });
                
            });
            
            adButton.onClick.AddListener(() => {
                // The id is saved first because the selection is cleared right after. Clearing it
                // also means the stage must be picked again, which rereads the flag and shows OK
                // if the reward unlocked it.
                cacheStageId = stageSelector.CurrentStageId.Value;
                adfurikunMovieRewardUtility.playMovieReward();
                stageSelector.SetStageId(-1);
            });
            
            // Registers this GameObject with the ad utility as the receiver of reward results.
            adfurikunMovieRewardUtility.setMovieRewardSrcObject(gameObject);
        }
        
        private void MovieRewardCallback(ArrayList arrayList) {
        
            Debug.Log("abc" + arrayList[0] + arrayList[1]);
            // Only a finished playback grants the unlock. Any other status leaves cacheStageId
            // unchanged.
            if((int)arrayList[0] == (int)AdfurikunMovieRewardUtility.ADF_MovieStatus.FinishedPlaying)
            {
                PlayerPrefs.SetInt("CanPlay" + cacheStageId, 1);
                cacheStageId = -1;
            }
        
        }
        
    }

}
