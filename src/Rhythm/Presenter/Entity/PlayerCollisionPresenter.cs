/*
 * Turns the player's 2D trigger contacts into stage results by assigning the listener on the
 * attached PlayerCollision once, in Start. Touching the spawned goal clears the stage, keeps the
 * lowest continue count seen for the current stage in PlayerPrefs, resets the running count and
 * advances the game state 3.5 seconds later. Touching anything else while the state is Playing
 * counts as a death: the state advances, the player's tweens stop and the die animation and sound
 * play. One second after a death, the game continues and the player returns to the start. The
 * stage comes from the static GimmickInstantiationPresenter.StageId.
 */
using Rhythm.Model.System;
using Rhythm.Presenter.System;
using Rhythm.View.Entity;
using System;
using UniRx;
using UnityEngine;
using Zenject;

namespace Rhythm.Presenter.Entity
{
    [RequireComponent(typeof(PlayerCollision))]
    public class PlayerCollisionPresenter : MonoBehaviour 
    {
        private PlayerCollision cachePlayerCollision;
        private PlayerCollision playerCollision { get { return cachePlayerCollision ?? (cachePlayerCollision = GetComponent<PlayerCollision>()); } }
        private PlayerTransform cachePlayerTransform;
        private PlayerTransform playerTransform { get { return cachePlayerTransform ?? (cachePlayerTransform = GetComponent<PlayerTransform>()); } }
        private Animator cacheAnimator;
        private Animator animator { get { return cacheAnimator ?? (cacheAnimator = GetComponent<Animator>()); } }
        private AudioSource cacheAudioSource;
        private AudioSource audioSource { get { return cacheAudioSource ?? (cacheAudioSource = GetComponent<AudioSource>()); } }
        [Inject] private GameProgress gameProgress;
        [SerializeField] private AudioClip audioClip;
        private void Start()
        {
            Initialize();
        }
        private void Update()
        {
        }
        private void Initialize()
        {
            playerCollision.OnTriggerEnter2DListener = (coll) =>
            {
                // The name test relies on Unity naming instantiated copies with a "(Clone)"
                // suffix; the goal is created from a prefab by GimmickInstantiationPresenter, so
                // renaming that prefab breaks this check.
                if (coll.name == "Goal(Clone)")
                {
                    gameProgress.Clear();
                    audioSource.PlayOneShot(audioClip);
                    // A stored -1 means no best count yet, so the first clear stores the current
                    // count. Later clears store it only when it is lower: with a best of 3 and a
                    // current count of 1, the best becomes 1, while a current count of 5 leaves 3.
                    if(PlayerPrefs.GetInt("MinContinueCount" + GimmickInstantiationPresenter.StageId, -1) == -1)
                    {
                        PlayerPrefs.SetInt("MinContinueCount" + GimmickInstantiationPresenter.StageId, PlayerPrefs.GetInt("ContinueCount" + GimmickInstantiationPresenter.StageId, 0));
                    }
                    else if (PlayerPrefs.GetInt("MinContinueCount" + GimmickInstantiationPresenter.StageId, -1) > PlayerPrefs.GetInt("ContinueCount" + GimmickInstantiationPresenter.StageId, 0))
                    {
                        PlayerPrefs.SetInt("MinContinueCount" + GimmickInstantiationPresenter.StageId, PlayerPrefs.GetInt("ContinueCount" + GimmickInstantiationPresenter.StageId, 0));
                    }

                    // Stages 5, 10, 15 and so on set the static flag that HomePresenter reads to
                    // offer the review prompt on the next home visit.
                    if(GimmickInstantiationPresenter.StageId % 5 == 0)
                    {
                        HomePresenter.ShowReview = true;
                    }

                    // Resetting only after the comparison matters, because the best-count check
                    // above reads this same key.
                    PlayerPrefs.SetInt("ContinueCount" + GimmickInstantiationPresenter.StageId, 0);
                    // The 3.5 second delay gives the clear sound and the Clear-state effects time
                    // to play before the next state.
                    Observable.Timer(TimeSpan.FromSeconds(3.5))
                        .Subscribe(_ =>
                        {
                            gameProgress.NextState();
                        });
                }
                else if (gameProgress.CurrentState.Value == GameState.Playing)
                {
                    // Advancing the state here also puts later contacts outside the Playing check,
                    // unless NextState returns to Playing.
                    gameProgress.NextState();
                    // Cancelling every tween on the player object stops a jump or diminish
                    // partway, so the reset below starts from a still player.
                    LeanTween.cancel(playerTransform.gameObject);
                    animator.SetBool("Die", true);
                    audioSource.Play();
                    // After one second the death is undone in order: continue the game, move the
                    // player back to the start, then clear the Die flag so the animator leaves the
                    // death animation.
                    Observable.Timer(TimeSpan.FromSeconds(1.0))
                        .Subscribe(_ =>
                        {
                            gameProgress.Continue();
                            playerTransform.ReturnFirst();
                            animator.SetBool("Die", false);
                        });
                }
            };
        }
    }
}
