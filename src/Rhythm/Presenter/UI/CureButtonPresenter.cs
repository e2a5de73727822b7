/*
 * A button that plays a rewarded video ad. Start registers this GameObject with the reward
 * utility, and each click asks the utility to play. MovieRewardCallback receives a status list;
 * when the first element reports FinishedPlaying, the stored Life value becomes 20.
 */
using Rhythm.Model.System;
using Rhythm.Presenter.System;
using Rhythm.View.UI;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Rhythm.Presenter.UI
{
    public class CureButtonPresenter : MonoBehaviour
    {
        private Button cacheButton;
        private Button button { get { return cacheButton ?? (cacheButton = GetComponent<Button>()); } }

        private AdfurikunMovieRewardUtility cacheAdfurikunMovieRewardUtility;
        private AdfurikunMovieRewardUtility adfurikunMovieRewardUtility { get { return cacheAdfurikunMovieRewardUtility ?? (cacheAdfurikunMovieRewardUtility = FindObjectOfType<AdfurikunMovieRewardUtility>()); } }

        private void Start()
        {
            Initialize();
        }

        private void Update()
        {
        }

        private void Initialize()
        {
            // Registration happens before any click can play a video, so a finished video reports
            // its status to this object's MovieRewardCallback.
            adfurikunMovieRewardUtility.setMovieRewardSrcObject(gameObject);
            button.onClick.AddListener(() =>
            {
                adfurikunMovieRewardUtility.playMovieReward();
            });
        }

        private void MovieRewardCallback(ArrayList arrayList)
        {
            // The first element is read as a boxed int, so any other type there throws an
            // InvalidCastException on the cast.
            int status = (int)arrayList[0];

            AdfurikunMovieRewardUtility.ADF_MovieStatus movieStatus = (AdfurikunMovieRewardUtility.ADF_MovieStatus)status;
            if (movieStatus == AdfurikunMovieRewardUtility.ADF_MovieStatus.FinishedPlaying)
            {
                // Life is set to 20 rather than increased, so a finished video always leaves
                // exactly 20 whatever the earlier value was.
                PlayerPrefs.SetInt("Life", 20);
            }
        }
    }
}
