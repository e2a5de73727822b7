/*
 * Returns to the Home scene from the button on this GameObject after a one-second fade.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UnityEngine.SceneManagement;
using Rhythm.View.UI;

namespace Rhythm.Presenter.UI {
    public class ReturnButtonPresenter : MonoBehaviour {
        
        private Button cacheReturnButton;

        private Button returnButton {
            get { return cacheReturnButton ?? (cacheReturnButton = GetComponent<Button>()); }
        }

        [SerializeField] FadeTransition fadeTransition;
        
        // Use this for initialization
        void Start() {
            Initialize();
        }

        // Update is called once per frame
        void Update () {
            
        }

        private void Initialize () {

            returnButton.onClick.AddListener(() => {
                fadeTransition.FadeIn(1f);
                // MainThreadIgnoreTimeScale lets the delay elapse even when the pause screen has
                // set Time.timeScale to 0. timeScale is then restored to 1, because the static
                // value would otherwise carry into Home and freeze it.
                Observable.Timer(TimeSpan.FromSeconds(1), Scheduler.MainThreadIgnoreTimeScale)
                    .Subscribe(_ => {
                        SceneManager.LoadScene("Home");
                        Time.timeScale = 1;
                    });
            });
        }
        
    }

}
