/*
 * Fades this object in or out, either through CanvasGroup alpha or through a material's _Cutoff
 * float, as fadeMode chooses. FadeIn activates the object and animates it to visible. FadeOut
 * stores its sequence in fadeOutSequence and ends by deactivating the object, and a FadeIn called
 * during a fade-out cancels that sequence.
 */
using UnityEngine;

namespace Rhythm.View.UI
{
    public class FadeTransition : MonoBehaviour
    {
        [SerializeField] private FadeMode fadeMode;
        private CanvasGroup cacheCanvasGroup;
        private CanvasGroup canvasGroup
        {
            get
            {
                return cacheCanvasGroup ?? (cacheCanvasGroup = GetComponent<CanvasGroup>());
            }
        }

        private Material cacheMaterial;

        private Material material
        {
            get
            {
                // Reading Renderer.material gives this renderer its own material instance, so
                // changing the cutoff affects only this object; the Cutout mode needs a Renderer
                // here.
                return cacheMaterial ?? (cacheMaterial = GetComponent<Renderer>().material);
            }
        }

        private LTSeq fadeOutSequence;

        void Start()
        {
                
        }

        void Update()
        {

        }

        public void FadeIn(float time)
        {
            // A fade-out still running is cancelled, so that its deactivation does not follow.
            if (fadeOutSequence != null)
            {
                LeanTween.cancel(fadeOutSequence.id);
            }
            gameObject.SetActive(true);

            switch (fadeMode)
            {
                case FadeMode.Alpha:
                    // Alpha is reset to 0 so that the fade-in always covers its full range, even
                    // if the group was already visible.
                    canvasGroup.alpha = 0;
                    LeanTween.alphaCanvas(canvasGroup, 1, time).setIgnoreTimeScale(true);
                    break;

                case FadeMode.Cutout:
                    // Cutoff runs from 1 to 0; unlike the Alpha branch, this tween does not set
                    // ignore-time-scale.
                    LeanTween.value(
                        gameObject, 
                        a => material.SetFloat(Shader.PropertyToID("_Cutoff"), a), 
                        1, 
                        0, 
                        time
                        );
                    break;
            }
        }

        public void FadeOut(float time)
        {
            // Stored so that a later FadeIn can cancel the whole sequence, including the
            // deactivation appended below.
            LTSeq seq = fadeOutSequence = LeanTween.sequence();

            switch (fadeMode)
            {
                case FadeMode.Alpha:
                    canvasGroup.alpha = 1;
                    seq
                    .append(LeanTween.alphaCanvas(canvasGroup, 0, time).setIgnoreTimeScale(true));
                    break;

                case FadeMode.Cutout:
                    seq
                    .append(LeanTween.value(
                        gameObject, 
                        a => material.SetFloat(Shader.PropertyToID("_Cutoff"), a), 
                        0, 
                        1, 
                        time
                        ));
                    break;
            }

            // Appended after the fade step, so the object is deactivated only when the fade has
            // finished.
            seq
                    .append(() => gameObject.SetActive(false));
        }
    }
}
