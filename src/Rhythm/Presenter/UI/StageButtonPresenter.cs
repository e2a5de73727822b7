/*
 * Controls one stage's disc button on the home screen: its entrance animation, clear indicator,
 * selection toggling and music preview. HomePresenter's state moves the disc between its original
 * pose on Title and a staggered grow-and-rise entrance in any other state. Clicks toggle this
 * stage in the shared StageSelector. Each button reacts to selection changes: the selected stage
 * scales up, spins and plays its preview, and the others shrink and stop. Choosing a stage for
 * play stops the preview.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Zenject;
using Rhythm.Model.System;
using Rhythm.Presenter.System;

namespace Rhythm.Presenter.UI {
    
    public class StageButtonPresenter : MonoBehaviour {

        private AudioSource cacheAudioSource;
        private AudioSource audioSource {
            get { return cacheAudioSource ?? (cacheAudioSource = GetComponent<AudioSource>()); }
        }

        [Inject] private StageSelector stageSelector;
        
        [Inject] private HomePresenter homePresenter;

        [SerializeField] private Button cdButton;

        [SerializeField] private Image lightImage;
        [SerializeField] private Image clearLightImage;
        
        [SerializeField] private int stageId;

        private bool isSelecting;
        
        /// <summary>
        /// The pose is captured in Awake, before any tween moves the disc, so returning to Title
        /// can restore it.
        /// </summary>
        private Vector3 prePosition;
        private Vector3 preScale;
        
        private void Awake() {
            prePosition = cdButton.transform.localPosition;
            preScale = cdButton.transform.localScale;
        }

        // Use this for initialization
        void Start() {
            Initialize();
        }

        // Update is called once per frame
        void Update() {
            
            // Spins about the z axis at 1000 degrees per second while this stage is selected.
            if (isSelecting)
                cdButton.transform.Rotate(Vector3.forward * Time.deltaTime * 1000f);
        }

        private void Initialize() {

            homePresenter.CurrentState.Subscribe(currentState => {
                if (currentState == HomeState.Title)
                {
                    Observable.Timer(TimeSpan.FromSeconds(1))
                        .Subscribe(_ => {
                            cdButton.transform.localPosition = prePosition;
                            cdButton.transform.localScale = preScale;
                        });
                }
                else
                {
                    // Staggers the entrance by stage: stage 1 starts after 1.0 s and stage 5 after
                    // 1.2 s.
                    Observable.Timer(TimeSpan.FromSeconds(0.05f * (stageId - 1) + 1f))
                        .Subscribe(_ => {
                            LeanTween.scale(cdButton.gameObject, Vector3.one, 1f).setEaseOutExpo();
                            // The disc rises 120 units above wherever it is when the timer fires.
                            LeanTween.moveLocalY(cdButton.gameObject, cdButton.transform.localPosition.y + 120f, 1f).setEaseOutExpo();
                        });
                }
            });

            // Stage 1 is always marked playable. Every button writes this key on startup.
            PlayerPrefs.SetInt("CanPlay1", 1);
            // The clear lights are read only once here, so a clear recorded later shows up only
            // after this object initializes again.
            lightImage.gameObject.SetActive(PlayerPrefs.GetInt("MinContinueCount" + stageId, -1) == -1);
            clearLightImage.gameObject.SetActive(PlayerPrefs.GetInt("MinContinueCount" + stageId, -1) != -1);
            
            cdButton.onClick.AddListener(() => {
                // Clicks are ignored outside the Select state and while a tween is running on the
                // disc, so selection cannot start mid-animation.
                if ((homePresenter.CurrentState.Value == HomeState.Select) && !LeanTween.isTweening(cdButton.gameObject))
                {
                    // Clicking the selected stage again deselects it by setting -1.
                    if (stageSelector.CurrentStageId.Value == stageId)
                        stageSelector.SetStageId(-1);
                    else
                        stageSelector.SetStageId(stageId);
                }
            });

            // Skip(1) drops the first value the stream delivers, so that value triggers no scaling
            // or preview.
            stageSelector.CurrentStageId.Skip(1).Subscribe(currentStageId => {

                if (currentStageId == stageId)
                {
                    LeanTween.scale(cdButton.gameObject, Vector3.one * 1.2f, 0.1f);
                    isSelecting = true;

                    // The clip is loaded lazily on first selection. Later selections replay the
                    // already loaded clip.
                    if (audioSource.clip == null)
                        StartCoroutine(CoLoadMusic());
                    else
                        audioSource.Play();
                }
                else
                {
                    LeanTween.scale(cdButton.gameObject, Vector3.one, 0.1f);
                    isSelecting = false;
                    if (audioSource.isPlaying)
                        audioSource.Stop();
                }
            });
            
            stageSelector.IsSelected.Where(isSelected => isSelected).Subscribe(_ => {
                    audioSource.Stop();
                });
        }

        /// <summary>
        /// Loads "Sounds/bgm" plus the stage id padded to four digits, so stage 7 loads
        /// "Sounds/bgm0007".
        /// </summary>
        private IEnumerator CoLoadMusic() {

            var request = Resources.LoadAsync<AudioClip>(string.Format("Sounds/bgm{0:D4}", stageId));
            yield return request;
            audioSource.clip = (AudioClip) request.asset;

            // Plays only if this stage is still selected after the asynchronous load, since the
            // user may have moved on.
            if (stageSelector.CurrentStageId.Value == stageId)
            {
                audioSource.Play();
            }
        }
    }
}
