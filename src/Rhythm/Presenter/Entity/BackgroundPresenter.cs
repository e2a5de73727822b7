/*
 * Keeps a background tile horizontally near the camera. Once the tile is more than 7.68 units to
 * one side of the camera, it jumps 15.36 units toward the other side.
 */
using UnityEngine;
using Zenject;
using Rhythm.View.Entity;

namespace Rhythm.Presenter.Entity
{
    public class BackgroundPresenter : MonoBehaviour
    {
        [Inject]
        private PlayerTransform playerTransform;

        private Vector3 firstPosition;

        private float destroyLine = 7.68f;

        private void Awake()
        {
            firstPosition = transform.localPosition;
        }

        private void Start()
        {
            
        }

        private void Update()
        {
            if(transform.localPosition.x < -destroyLine + Camera.main.transform.localPosition.x)
            {
                // Example: with the camera at x 10, a tile at x 2 is below 2.32, so it moves to x
                // 17.36.
                transform.Translate(new Vector3(destroyLine, 0f, 0f) * 2);
            }

            if (transform.localPosition.x > destroyLine + Camera.main.transform.localPosition.x)
            {
                transform.Translate(-new Vector3(destroyLine, 0f, 0f) * 2);
            }
        }
    }
}
