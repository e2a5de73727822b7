/*
 * Fades in the confetti sprite when the game enters Clear, raising its alpha from 0 to 1 over one
 * second while leaving its colour channels as they are.
 */
using Rhythm.Model.System;
using UniRx;
using UnityEngine;
using Zenject;

namespace Rhythm.Presenter.UI
{
    public class KamifubukiPresenter : MonoBehaviour
    {
        [Inject] private GameProgress gameProgress;
        private SpriteRenderer cacheSpriteRenderer;
        private SpriteRenderer spriteRenderer { get { return cacheSpriteRenderer ?? (cacheSpriteRenderer = GetComponent<SpriteRenderer>()); } }

        private void Start()
        {
            Initialize();
        }
        
        private void Update()
        {
        }
        
        private void Initialize()
        {
            gameProgress.CurrentState
                .Where(currentState => currentState == GameState.Clear)
                .Subscribe(_ =>
                {
                    // LeanTween calls this with each step's value. Color is a struct, so the copy
                    // is changed and then assigned back; changing spriteRenderer.color.a directly
                    // would not compile.
                    LeanTween.value(gameObject, (fade) =>
                    {
                        Color color = spriteRenderer.color;
                        color.a = fade;
                        spriteRenderer.color = color;
                    }, 0.0f, 1.0f, 1.0f);
                });
        }
    }
}
