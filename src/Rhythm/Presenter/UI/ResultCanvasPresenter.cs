/*
 * Keeps this canvas hidden until GameProgress reaches Result, then shows it.
 */
using UnityEngine;
using UniRx;
using Zenject;
using Rhythm.Model.System;

namespace Rhythm.Presenter.UI {
    public class ResultCanvasPresenter : MonoBehaviour {
        
        [Inject] GameProgress gameProgress;
        
        void Awake() {
            
        }
        
        void Start() {
            
            Initialize();
        }

        void Update() {

        }

        private void Initialize() {

            gameProgress.CurrentState.Where(currentState => currentState == GameState.Result)
                .Subscribe(_ =>
                {
                    gameObject.SetActive(true);
                });
            
            // The canvas is hidden only after subscribing. Start runs only on active objects, so
            // the canvas must begin active to register its listener, which stays subscribed while
            // the object is inactive.
            gameObject.SetActive(false);
        }
        
    }

}
