/*
 * Publishes the seconds elapsed since StartGame through CurrentTime every frame. startTime begins
 * at -1, so CurrentTime stays 0 until StartGame runs.
 */
using UnityEngine;
using UniRx;

namespace Rhythm.Model.System
{
    /// <summary>
    /// ゲームの経過時間を記録するクラス
    /// </summary>
    public class GameRecorder : MonoBehaviour
    {
        private float startTime = -1f;

        public FloatReactiveProperty CurrentTime { get; private set; }

        private void Awake()
        {
            CurrentTime = new FloatReactiveProperty(0f);
        }

        private void Start()
        {
            
        }

        private void Update()
        {
            // Updates happen only while startTime is positive.
            if (startTime > 0f)
            {
                CurrentTime.Value = Time.time - startTime;
            }
        }

        public void StartGame()
        {
            // Calling StartGame again restarts the count from the new moment.
            startTime = Time.time;
        }
    }
}
