/*
 * Plays a pulse each time the object is enabled. After delayTime seconds it scales to the target
 * and back to the scale captured in Awake, taking 0.2 seconds each way, and it ignores
 * Time.timeScale.
 */
using UnityEngine;
using UniRx;
using System;

namespace Rhythm.View.UI
{
    public class AppealAnimation : MonoBehaviour
    {
        /// <summary>
        /// 目標スケール
        /// </summary>
        public Vector3 to;

        /// <summary>
        /// 遅らせる時間
        /// </summary>
        public float delayTime;

        private Vector3 firstScale;

        private IDisposable delayTimer;

        void Awake()
        {
            firstScale = transform.localScale;   
        }

        void Start()
        {

        }

        void Update()
        {

        }

        private void OnEnable()
        {
            // Restores the Awake scale so that every enable starts the pulse from the same size.
            transform.localScale = firstScale;

            // The time-scale-ignoring main-thread scheduler lets the delay elapse even while
            // timeScale is 0.
            delayTimer = Observable
                .Timer(TimeSpan.FromSeconds(delayTime), Scheduler.MainThreadIgnoreTimeScale)
                .Subscribe(_ => 
                {
                    LTSeq seq = LeanTween.sequence();
                    seq
                    .append(LeanTween.scale(gameObject, to, 0.2f).setIgnoreTimeScale(true))
                    .append(LeanTween.scale(gameObject, firstScale, 0.2f).setIgnoreTimeScale(true));
                });
        }

        private void OnDisable()
        {
            // A delay still running is dropped; the next enable starts it again.
            delayTimer.Dispose();
        }
    }
}
