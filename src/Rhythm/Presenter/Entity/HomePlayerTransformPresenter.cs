/*
 * In the home screen, slides the player sideways whenever HomePresenter's state changes: left on
 * Title, right otherwise. Each slide is a one-second eased LeanTween. Its distance is
 * ScreenSize.Width()/1080 times 5 units.
 */
using UnityEngine;
using UniRx;
using Zenject;
using Rhythm.Presenter.System;
using Rhythm.View.Entity;

namespace Rhythm.Presenter.Entity
{
    /// <summary>
    /// HomeでのplayerTransformをハンドリングするクラス
    /// </summary>
    public class HomePlayerTransformPresenter : MonoBehaviour
    {
        private PlayerTransform cachePlayerTransform;
        /// <summary>
        /// GetComponent runs once. After that, the cached component is returned.
        /// </summary>
        private PlayerTransform playerTransform { get { return cachePlayerTransform ?? (cachePlayerTransform = GetComponent<PlayerTransform>()); } }

        [Inject]
        private HomePresenter homePresenter;

        private void Start()
        {
            // Skip(1) keeps the starting state from moving the player at startup. Any state other
            // than Title moves right.
            homePresenter.CurrentState
                .Skip(1)
                .Subscribe(currentState =>
                {
                    if (currentState == HomeState.Title)
                    {
                        // The target is taken from the position at the moment the state changes.
                        // For a width of 1080 the shift is 5 units, and for 2160 it is 10. A
                        // change made while a slide is running is offset from the player's
                        // position at that point.
                        LeanTween.moveLocalX(playerTransform.gameObject, playerTransform.transform.localPosition.x - ScreenSize.Width()/1080f*5f, 1).setEaseInOutQuint();
                    }
                    else
                    {
                        LeanTween.moveLocalX(playerTransform.gameObject, playerTransform.transform.localPosition.x + ScreenSize.Width()/1080f*5f, 1).setEaseInOutQuint();
                    }

                });
        }

        private void Update()
        {
            
        }
    }
}
