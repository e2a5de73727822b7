/*
 * Sends each continue count from the game model to the on-screen counter and also saves it in
 * PlayerPrefs under a per-stage key. PlayerCollisionPresenter later reads that key to track the
 * stage's lowest count and resets it to 0 on a clear.
 */
using Rhythm.Model.System;
using Rhythm.View.UI;
using UniRx;
using UnityEngine;
using Zenject;

namespace Rhythm.Presenter.UI
{
    [RequireComponent(typeof(ContinueCounter))]
    public class ContinueCounterPresenter : MonoBehaviour 
    {
        private ContinueCounter cacheContinueCounter;
        private ContinueCounter continueCounter { get { return cacheContinueCounter ?? (cacheContinueCounter = GetComponent<ContinueCounter>()); } }
        [Inject] private GameProgress gameProgress;

        private void Start()
        {
            Initialize();
        }

        private void Update()
        {
        }

        private void Initialize()
        {
            gameProgress.CurrentContinueCount
                .Subscribe(count =>
                {
                    // Each change is written immediately, so the count survives leaving the stage;
                    // the key must match "ContinueCount" plus StageId exactly as
                    // PlayerCollisionPresenter builds it.
                    PlayerPrefs.SetInt("ContinueCount" + Presenter.System.GimmickInstantiationPresenter.StageId, count);
                    continueCounter.SetCount(count);
                });
        }
    }
}
