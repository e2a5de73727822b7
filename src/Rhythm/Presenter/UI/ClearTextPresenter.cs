/*
 * Shows the clear text when the game enters the Clear state. It sets the canvas group fully opaque
 * and bounces the object to unit scale over half a second, so its hidden starting alpha and scale
 * must be set elsewhere, for example in the scene.
 */
using Rhythm.Model.System;
using UniRx;
using UnityEngine;
using Zenject;

namespace Rhythm.Presenter.UI
{
    public class ClearTextPresenter : MonoBehaviour
    {
        [Inject] private GameProgress gameProgress;
        private CanvasGroup cacheCanvasGroup;
        private CanvasGroup canvasGroup { get { return cacheCanvasGroup ?? (cacheCanvasGroup = GetComponent<CanvasGroup>()); } }

        private void Start()
        {
            Initialize();
        }

        private void Update()
        {
        }

        private void Initialize()
        {
            // Subscribing to a UniRx ReactiveProperty sends its current value at once, so if the
            // state is already Clear the text shows straight away.
            gameProgress.CurrentState
                .Where(currentState => currentState == GameState.Clear)
                .Subscribe(_ =>
                {
                    canvasGroup.alpha = 1.0f;
                    LeanTween.scale(gameObject, Vector3.one, 0.5f).setEaseOutBounce();
                });
        }
    }
}
