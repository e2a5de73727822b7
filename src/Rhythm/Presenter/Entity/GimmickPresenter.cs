/*
 * Shows a gimmick only while it lies in a window ahead of the player. In Initialize, changeLine is
 * scaled by the game speed. Update deactivates the gimmick once it is too far ahead or has fallen
 * behind. An inactive object gets no Update, so reactivation comes from subscriptions instead: one
 * on entering Ready, and one on each player position change while Playing.
 */
using UnityEngine;
using UniRx;
using Zenject;
using Rhythm.Model.System;
using Rhythm.View.Entity;

namespace Rhythm.Presenter.Entity
{
    /// <summary>
    /// ギミックの移動を操作するクラス
    /// </summary>
    public class GimmickPresenter : MonoBehaviour
    {
        [Inject]
        private GameProgress gameProgress;

        [Inject]
        private PlayerTransform playerTransform;

        /// <summary>　ギミックを消す用の線　</summary>
        [SerializeField]
        private float changeLine = 3.5f;

        /// <summary>
        /// changeLine is scaled in Start, which runs before the first Update, so both the check and
        /// the subscriptions use the scaled value.
        /// </summary>
        private void Start()
        {
            Initialize();
        }

        private void Update()
        {
            // 位置が規定位置に達したら非アクティブに変化させる
            if(transform.localPosition.x - playerTransform.transform.localPosition.x - (changeLine + 0.5f) >= 0 || transform.localPosition.x <= playerTransform.transform.localPosition.x - (changeLine + 0.5f) + 1.5f)
            {
                // Example: with changeLine 3.5 and speed 2, the line is 7. The gimmick hides when
                // it is at least 7.5 ahead of the player, or at most 6 behind the player, since
                // 7.5 - 1.5 is 6.
                this.gameObject.SetActive(false);
            }
        }

        private void Initialize()
        {
            changeLine *= gameProgress.Speed;

            //　初期処理（スペース押す直前）
            gameProgress.CurrentState
                .Where(currentState => {
                    // Activates only when the gimmick is strictly between 0 and changeLine ahead
                    // of the player, for example between 0 and 7 at speed 2.
                    return this.gameObject.activeSelf == false && currentState == GameState.Ready && (transform.localPosition.x - playerTransform.transform.localPosition.x > 0 && transform.localPosition.x - playerTransform.transform.localPosition.x - changeLine < 0);
                })
                .Subscribe(_ => {
                    this.gameObject.SetActive(true);
                });

            //　最後はプレイヤーの移動で
            playerTransform.CurrentPosition
                .Skip(1)
                .Where(_ => {
                    // Skip(1) drops the first value the position stream sends, so activation
                    // follows only later movement.
                    return this.gameObject.activeSelf == false && gameProgress.CurrentState.Value == GameState.Playing && (transform.localPosition.x - playerTransform.transform.localPosition.x > 0 && transform.localPosition.x - playerTransform.transform.localPosition.x - changeLine < 0);
                })
                .Subscribe(_ => {
                    this.gameObject.SetActive(true);
                });
        }
    }
}
