/*
 * Fills a title and a description text with the status of the selected stage. Initialize keeps the
 * texts set in the scene as templates. On every StageSelector.CurrentStageId change it either
 * restores them, for id -1 (nothing selected), or builds a title ending in the id. The description
 * comes from the "CanPlay<id>" and "MinContinueCount<id>" preferences and is Japanese or English
 * by system language.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Zenject;
using Rhythm.Model.System;

namespace Rhythm.Presenter.UI {
    public class MessagePresenter : MonoBehaviour {
        
        [SerializeField] private Text title;

        [SerializeField] private Text description;

        [Inject] private StageSelector stageSelector;
        
        private string firstTitle;
        private string firstDescription;
        
        void Start() {
            Initialize();
        }

        void Update() {

        }

        private void Initialize() {

            // The templates are captured before subscribing, so each update appends the id to the
            // original title. Reading title.text each time would stack new ids onto earlier ones.
            firstTitle = title.text;
            firstDescription = description.text;
            
            stageSelector.CurrentStageId.Subscribe(currentStageId => {
                if (currentStageId == -1)
                {
                    title.text = firstTitle;
                    description.text = firstDescription;
                }
                else
                {
                    title.text = firstTitle + " " + currentStageId;
                    
                    // A stage counts as unlocked only when its CanPlay flag is exactly 1. A
                    // missing key reads as 0, which means locked.
                    if (PlayerPrefs.GetInt("CanPlay" + currentStageId, 0) == 1)
                    {
                        // A value of -1, the default when the key is absent, means no clear has
                        // been recorded, so only the unlocked status is shown. Otherwise the
                        // stored minimum continue count is displayed; for example, 2 gives "Game
                        // Over：2" in English.
                        if (PlayerPrefs.GetInt("MinContinueCount" + currentStageId, -1) == -1)
                        {
                            if (Application.systemLanguage == SystemLanguage.Japanese)
                            {
                                description.text = "解放済み";
                            }
                            else
                            {
                                description.text = "Playable";
                            }
                        }
                        else
                        {
                            if (Application.systemLanguage == SystemLanguage.Japanese)
                                description.text = "コンテニュー回数：" + PlayerPrefs.GetInt("MinContinueCount" + currentStageId, -1);                            
                            else
                                description.text = "Game Over：" + PlayerPrefs.GetInt("MinContinueCount" + currentStageId, -1);                            
                        }

                    }
                    else
                    {
                        
                        // Locked stages name the previous stage as the requirement, so id 5 yields
                        // "Need：Stage 4 Clear".
                        if (Application.systemLanguage == SystemLanguage.Japanese)
                        {
                            description.text = "ステージ " + (currentStageId - 1) + " クリアで解放";
                        }
                        else
                        {
                            description.text = "Need：Stage " + (currentStageId - 1) + " Clear";
                        }
                        
                    }
                }
            });
        }

    }

}
