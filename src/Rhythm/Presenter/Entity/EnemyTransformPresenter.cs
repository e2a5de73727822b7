/*
 * Drives the enemy's vertical back-and-forth during Playing. Whenever the enemy is within 6.63
 * units ahead of the player and no LeanTween runs on this object, it starts a move opposite to the
 * last one, passing the game speed. Initialize, called from Start, subscribes to state changes.
 * Ready returns the enemy to its first position, and Failed cancels its running tweens.
 */
using UnityEngine;
using UniRx;
using Zenject;
using Rhythm.Model.System;
using Rhythm.View.Entity;

namespace Rhythm.Presenter.Entity
{
    /// <summary>
    /// 敵の移動を操作するクラス
    /// </summary>
    [RequireComponent(typeof(EnemyTransform))]
    public class EnemyTransformPresenter : MonoBehaviour
    {
        //　移動に関するコンポーネントのキャッシュ
        private EnemyTransform cacheEnemyTransform;

        /// <summary>
        /// The shared progress model: its state gates movement and its Speed is passed to each
        /// move.
        /// </summary>
        [Inject]
        private GameProgress gameProgress;

        /// <summary>　EnemyTransformコンポーネントのキャッシュ　</summary>
        private EnemyTransform enemyTransform { get { return cacheEnemyTransform ?? (cacheEnemyTransform = GetComponent<EnemyTransform>()); } }

        /// <summary>
        /// The horizontal distance to the enemy is measured from this transform.
        /// </summary>
        [Inject]
        private PlayerTransform playerTransform;

        //　逃げる幅
        private float changeLine = 6.63f;

        private void Start()
        {
            Initialize();
        }

        // 移動し続けるように仕掛け
        private void Update()
        {
            // 位置が規定位置に達したら移動を変化させる
            if(gameProgress.CurrentState.Value == GameState.Playing)
            {
                //　直前の移動と逆に移動する
                if (enemyTransform.transform.localPosition.x - playerTransform.transform.localPosition.x - changeLine <= 0 && !LeanTween.isTweening(gameObject))
                {
                    // Example: with the player at x 0 and the enemy at x 6, 6 - 0 - 6.63 is -0.63,
                    // so a move starts. The isTweening guard delays the next one until the current
                    // tween ends.
                    if (enemyTransform.IsMovedDown == true)
                    {
                        enemyTransform.MoveUp(gameProgress.Speed);
                    }
                    else if(enemyTransform.IsMovedDown == false)
                    {
                        enemyTransform.MoveDown(gameProgress.Speed);
                    }
                }
            }            
        }

        /// <summary>
        /// The subscriptions have no disposal tied to this object, so they last as long as the
        /// CurrentState stream.
        /// </summary>
        private void Initialize()
        {
            // 初期化処理
            this.gameProgress.CurrentState
                .Where(currentState => currentState == GameState.Ready)
                .Subscribe(_ =>
                {
                    // Ready is entered at the start and on every Continue, so each retry restores
                    // the enemy.
                    enemyTransform.ReturnFirst();
                });

            //　失敗の場合
            this.gameProgress.CurrentState
                .Where(currentState => currentState == GameState.Failed)
                .Subscribe(_ => {
                    //　敵の移動を停止
                    LeanTween.cancel(enemyTransform.gameObject);
                });
        }
    }
}
