/*
 * Each time the object is enabled, slides it from firstPosition to the target local position over
 * one second with an exponential ease-out, after a delay of delayTime seconds that ignores
 * Time.timeScale.
 */
using UnityEngine;
using UniRx;
using System;

namespace Rhythm.View.UI
{
    public class MoveAnimation : MonoBehaviour
    {
        /// <summary>
        /// 目標座標
        /// </summary>
        public Vector3 to;

        /// <summary>
        /// 遅らせる時間
        /// </summary>
        public float delayTime;

        public Vector3 firstPosition;

        private IDisposable delayTimer;

        void Awake()
        {
            // A zero firstPosition is replaced by the current local position, so the origin itself
            // can't serve as a configured start point.
            if (firstPosition == Vector3.zero)
            {
                firstPosition = transform.localPosition;
            }
        }

        void Start()
        {

        }

        void Update()
        {

        }

        private void OnEnable()
        {
            // Snapping back first makes every enable replay the whole slide.
            transform.localPosition = firstPosition;

            delayTimer = Observable
                .Timer(TimeSpan.FromSeconds(delayTime), Scheduler.MainThreadIgnoreTimeScale)
                .Subscribe(_ => 
                {
                    LeanTween.moveLocal(gameObject, to, 1).setIgnoreTimeScale(true).setEaseOutExpo();
                });
        }

        private void OnDisable()
        {
            // A delay still running is dropped; the next enable starts it again.
            delayTimer.Dispose();
        }
    }
}
