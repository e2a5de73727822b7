/*
 * Holds the run's shared state as reactive values that other components subscribe to: the state
 * machine, the continue count and the creator score, plus a plain Speed. All reactive properties
 * are created in Awake, so they exist before any subscriber's Start runs. The continue count
 * starts from PlayerPrefs under a key built from GimmickInstantiationPresenter.StageId. Continue
 * increments it, but only in memory.
 */
using UnityEngine;
using UniRx;
using Rhythm.Presenter.System;

namespace Rhythm.Model.System
{
    /// <summary>
    /// ゲームの進行状態を管理するクラス
    /// </summary>
    public class GameProgress : MonoBehaviour
    {
        public float Speed { get; private set; }

        public ReactiveProperty<GameState> CurrentState { get; private set; }

        public IntReactiveProperty CurrentContinueCount { get; private set; }

        public IntReactiveProperty CreatorScore { get; private set; }

        private void Awake()
        {
            CurrentState = new ReactiveProperty<GameState>(GameState.Initializing);
            CurrentContinueCount = new IntReactiveProperty(PlayerPrefs.GetInt("ContinueCount" + GimmickInstantiationPresenter.StageId, 0));
            CreatorScore = new IntReactiveProperty(0);
        }

        private void Start()
        {
            
        }

        private void Update()
        {
            
        }

        public void SetSpeed(float speed)
        {
            Speed = speed;
        }

        public void SetCreatorScore(int score)
        {
            CreatorScore.Value = score;
        }

        public void NextState()
        {
            // Steps to the next enum value, so the order in which GameState declares its members
            // defines the sequence.
            CurrentState.Value++;
        }

        public void Continue()
        {
            // Re-enters Ready. Subscribers that reset positions on Ready fire again before the
            // count changes.
            CurrentState.Value = GameState.Ready;
            CurrentContinueCount.Value++;
        }

        public void Clear()
        {
            CurrentState.Value = GameState.Clear;
        }
    }
}
