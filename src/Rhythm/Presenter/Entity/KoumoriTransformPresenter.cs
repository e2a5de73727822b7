/*
 * Moves the koumori during Playing. Whenever it is within 3.5 × speed of the player horizontally,
 * it calls Move with 2.5 × speed. Start runs SetUp with the speed and subscribes a reset to its
 * first position on Ready.
 */
using UnityEngine;
using UniRx;
using Zenject;
using Rhythm.Model.System;
using Rhythm.View.Entity;

namespace Rhythm.Presenter.Entity
{
    /// <summary>
    /// 黒い雲の移動を操作するクラス
    /// </summary>
    [RequireComponent(typeof(KoumoriTransform))]
    public class KoumoriTransformPresenter : MonoBehaviour
    {
        //　移動に関するコンポーネントのキャッシュ
        private KoumoriTransform cacheKoumoriTransform;

        /// <summary>
        /// Supplies the state that gates movement and the Speed that scales every distance here.
        /// </summary>
        [Inject]
        private GameProgress gameProgress;

        /// <summary>　KoumoriTransformコンポーネントのキャッシュ　</summary>
        private KoumoriTransform koumoriTransform { get { return cacheKoumoriTransform ?? (cacheKoumoriTransform = GetComponent<KoumoriTransform>()); } }

        /// <summary>
        /// The distance test measures from this transform's x.
        /// </summary>
        [Inject]
        private PlayerTransform playerTransform;

        private void Start()
        {
            Initialize();
        }

        // 移動し続けるように仕掛け
        private void Update()
        {
            // 位置が規定位置に達したら移動を変化させる
            if (gameProgress.CurrentState.Value == GameState.Playing)
            {
                // Example at speed 2: x - player - 5 ≤ 2 holds when the koumori is less than 7
                // ahead, and then Move(5) is called. There is no tween guard, so Move is called on
                // every frame the condition holds.
                if (koumoriTransform.transform.localPosition.x - playerTransform.transform.localPosition.x - 2.5f * gameProgress.Speed <= gameProgress.Speed)
                {
                    koumoriTransform.Move(2.5f * gameProgress.Speed);
                }
            }
        }

        private void Initialize()
        {
            // SetUp runs before the Ready subscription, so the first reset sees a set-up
            // transform.
            koumoriTransform.SetUp(gameProgress.Speed);
            
            // 初期化処理
            this.gameProgress.CurrentState
                .Where(currentState => currentState == GameState.Ready)
                .Subscribe(_ =>
                {
                    // Runs on each entry into Ready, including after Continue.
                    koumoriTransform.ReturnFirst();
                });
        }
    }
}
