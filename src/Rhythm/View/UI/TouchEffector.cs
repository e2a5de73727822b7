/*
 * Plays a touch effect at the finger when the player starts an action. In JumpMode it reacts to
 * IsJumping turning true while a touch is on the right half of the screen; otherwise it reacts to
 * IsDiminishing with a touch on the left half. The touch's pixel position is mapped onto a
 * 1080x1920 frame, shifted by half of ScreenSize, and then the Animator's Touch trigger is set.
 */
using UnityEngine;
using Rhythm.View.Entity;
using UniRx;
using Zenject;
using System.Linq;

namespace Rhythm.View.UI
{
    public class TouchEffector : MonoBehaviour
    {
        private Animator cacheAnimator;

        private Animator animator
        {
            get
            {
                return cacheAnimator ?? (cacheAnimator = GetComponent<Animator>());
            }
        }

        [Inject]
        private PlayerTransform playerTransform;

        public bool JumpMode;

        void Start()
        {
            // The mode is read once at Start, so changing JumpMode later has no effect.
            if (JumpMode)
            {
                // This runs only when the jump starts and a touch on the right half is still down
                // at that moment.
                playerTransform.IsJumping
                    .Where(isJumping => isJumping == true && Input.touches.Any(touch => touch.position.x > Screen.width * 0.5f))
                    .Subscribe(_ => 
                    {
                        // Last picks the final matching touch when several fingers are on that
                        // half; the filter above ensures at least one exists.
                        Vector2 touchPosition = Input.touches
                        .Select(touch => touch.position)
                        .Where(position => position.x > Screen.width * 0.5f) 
                        .Last();
                        // Example: on a 1080x1920 screen, ScreenSize gives (1080, 1920), so a
                        // touch at (810, 960) maps to (810, 960) minus (540, 960), giving local
                        // (270, 0).
                        transform.localPosition = 
                            new Vector3(touchPosition.x / Screen.width * 1080, touchPosition.y / Screen.height * 1920, 0) 
                            - new Vector3(ScreenSize.Width(), ScreenSize.Height(), 0) * 0.5f;

                        animator.SetTrigger("Touch");
                    });    
            }
            else 
            {
                playerTransform.IsDiminishing
                    .Where(isDiminishing => isDiminishing == true && Input.touches.Any(touch => touch.position.x < Screen.width * 0.5f))
                    .Subscribe(_ => 
                    {
                        Vector2 touchPosition = Input.touches
                        .Select(touch => touch.position)
                        .Where(position => position.x < Screen.width * 0.5f) 
                        .Last();
                        transform.localPosition = 
                            new Vector3(touchPosition.x / Screen.width * 1080, touchPosition.y / Screen.height * 1920, 0) 
                            - new Vector3(ScreenSize.Width(), ScreenSize.Height(), 0) * 0.5f;

                        animator.SetTrigger("Touch");
                    });
            }       
        }

        void Update()          
        {

        }
    }
}
