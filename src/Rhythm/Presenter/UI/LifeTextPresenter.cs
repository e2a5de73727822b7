/*
 * Shows the stored life count and swaps the start prompt for recovery buttons when lives run out.
 * Each frame, LateUpdate reads the "Life" preference, using 20 when it is unset, and writes it as
 * "n / 20". It then switches touchText, adButton and returnButton between a playable layout and an
 * out-of-life layout.
 */
using UnityEngine;
using UnityEngine.UI;
using Rhythm.Model.System;
using Zenject;
using UniRx;
using UnityEngine.SceneManagement;

namespace Rhythm.Presenter.UI {
    public class LifeTextPresenter : MonoBehaviour {

        [Inject] GameProgress gameProgress;

        private Text cacheText;
        private Text text {
            get { return cacheText ?? (cacheText = GetComponent<Text>()); }
        }

        [SerializeField] private Text touchText;
        
        [SerializeField] private Button adButton;
        [SerializeField] private Button returnButton;
        
        private AdfurikunMovieRewardUtility cacheAdfurikunMovieRewardUtility;
        private AdfurikunMovieRewardUtility adfurikunMovieRewardUtility {
            get { return cacheAdfurikunMovieRewardUtility ?? (cacheAdfurikunMovieRewardUtility = FindObjectOfType<AdfurikunMovieRewardUtility>()); }
        }

        
        void Start() {
            
        }

        void LateUpdate() {
            text.text = string.Format("{0} / 20", PlayerPrefs.GetInt("Life", 20));
            
            // The activeSelf checks make each layout switch run once per change instead of every
            // frame. Any life above zero shows only the touch prompt.
            if (!touchText.gameObject.activeSelf && PlayerPrefs.GetInt("Life", 20) > 0)
            {
                touchText.gameObject.SetActive(true);
                adButton.gameObject.SetActive(false);
                returnButton.gameObject.SetActive(false);
            }
            else if (!returnButton.gameObject.activeSelf && PlayerPrefs.GetInt("Life", 20) == 0)
            {
                touchText.gameObject.SetActive(false);
                // Readiness is checked only at the switch. A movie that becomes ready later does
                // not reveal the button until the out-of-life layout is entered again.
                if (adfurikunMovieRewardUtility.isPreparedMovieReward())
                {
                    adButton.gameObject.SetActive(true);
                }
                returnButton.gameObject.SetActive(true);
            }
        }

    }

}
