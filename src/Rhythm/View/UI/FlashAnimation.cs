/*
 * Blinks the CanvasGroup continuously: whenever no flash is running, Update starts a one-second
 * flash from alpha 0 up to 1 and back.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Rhythm.View.UI
{
    public class FlashAnimation : MonoBehaviour
    {
        private CanvasGroup cacheCanvasGroup;

        private CanvasGroup canvasGroup
        {
            get
            {
                return cacheCanvasGroup ?? (cacheCanvasGroup = GetComponent<CanvasGroup>());
            }
        }

        private bool isFlashing;

        void Start()
        {

        }

        void Update()
        {
            if (isFlashing == false)
            {
                Flash(1);
            }
        }

        void Flash(float time)
        {
            LTSeq seq = LeanTween.sequence();
            canvasGroup.alpha = 0;
            // With time 1, each half takes 0.5 seconds; isFlashing is true from the first step to
            // the last, and clearing it lets Update start the next flash.
            seq
            .append(() => isFlashing = true)
            .append(LeanTween.alphaCanvas(canvasGroup, 1, time / 2))
            .append(LeanTween.alphaCanvas(canvasGroup, 0, time / 2))
            .append(() => isFlashing = false);
        }
    }
}
