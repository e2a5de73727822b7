/*
 * Keeps this object at a fixed horizontal offset from the player's local x, holding the y and z it
 * had in Awake.
 */
using UnityEngine;
using Rhythm.View.Entity;
using Zenject;

namespace Rhythm.View.UI
{
    public class PlayerFollow : MonoBehaviour
    {
        [Inject]
        private PlayerTransform playerTransform;

        private Vector3 distance;

        void Awake()
        {
            distance = transform.localPosition;
        }

        void Start()
        {

        }

        void LateUpdate()
        {
            // LateUpdate reads the player's x after all Update calls of the frame have run.
            transform.localPosition = new Vector3(
                playerTransform.transform.localPosition.x + distance.x, 
                distance.y, 
                distance.z);
        }
    }
}
