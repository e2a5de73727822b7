/*
 * Handles the start of a play, and the audio and recording around it, from GameProgress states.
 * Ready shows the start button, and clicking it advances the state only while "Life" is above
 * zero. Entering Playing spends one life, starts the injected audio source, hides the button, runs
 * TouchDebuger if active, and starts Everyplay recording when supported. Failed and Result stop
 * recording, Failed also stops the music, and Clear plays a one-shot clip.
 */
using System;
using Rhythm.Model.System;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using UniRx;

namespace Rhythm.Presenter.UI {
    public class StartButtonPresenter : MonoBehaviour {

        [Inject] private GameProgress gameProgress;

        [Inject] private AudioSource audioSource;

        [SerializeField] private Button startButton;
        
        [SerializeField] AudioClip audioClip;

        [Inject] private Rhythm.View.Entity.PlayerTransform PlayerTransform;

        [SerializeField] TouchDebuger TouchDebuger;
        
        // Use this for initialization
        void Start() {

            if (Everyplay.IsRecordingSupported())
            {
                Everyplay.Initialize();
            }
            
            gameProgress.CurrentState.Where(currentState => currentState == GameState.Ready)
                .Subscribe(_ => {
                    startButton.gameObject.SetActive(true);
                });
            
            gameProgress.CurrentState.Where(currentState => currentState == GameState.Playing)
                .Subscribe(_ => {
                    if (PlayerPrefs.GetInt("Life", 20) > 0)
                    {
                        // The regeneration stamp is written only when spending from a full 20.
                        // Below 20, TimeCounterPresenter is already counting from an earlier
                        // stamp, and rewriting it would discard the elapsed time.
                        if (PlayerPrefs.GetInt("Life", 20) == 20)
                        {
                            PlayerPrefs.SetString("LifeTime", DateTime.UtcNow.ToString());
                        }

                        // For example, 20 becomes 19 and stamps the current time; the next play
                        // turns 19 into 18 and keeps that stamp.
                        PlayerPrefs.SetInt("Life", PlayerPrefs.GetInt("Life", 20) - 1);
                        audioSource.Play();
                        startButton.gameObject.SetActive(false);

                        // The debug routine runs only when the TouchDebuger object is active in
                        // the scene.
                        if (TouchDebuger.gameObject.activeSelf)
                        {
                            TouchDebuger.CoTest();
                        }
                        
                        if (Everyplay.IsRecordingSupported())
                        {
                            Everyplay.StartRecording();
                        }
                    }
                });

            gameProgress.CurrentState.Where(currentState => currentState == GameState.Failed)
                .Subscribe(_ => {
                    audioSource.Stop();
                    if (Everyplay.IsRecordingSupported())
                    {
                        Everyplay.StopRecording();
                    }

                });
            
            gameProgress.CurrentState.Where(currentState => currentState == GameState.Clear)
                .Subscribe(_ => {
                    audioSource.PlayOneShot(audioClip);
                });
            
            gameProgress.CurrentState.Where(currentState => currentState == GameState.Result)
                .Subscribe(_ => {
                    
                    if (Everyplay.IsRecordingSupported())
                    {
                        Everyplay.StopRecording();
                    }

                });
            
            startButton.onClick.AddListener(() => {
                // Repeats the life check, so the button cannot advance the state with zero lives.
                if (PlayerPrefs.GetInt("Life", 20) > 0)
                {
                    gameProgress.NextState();    
                }
            });
        }

        // Update is called once per frame
        void Update() {

        }
    }
}
