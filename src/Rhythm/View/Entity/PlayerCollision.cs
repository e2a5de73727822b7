/*
 * Forwards each 2D trigger entry to OnTriggerEnter2DListener, whose default does nothing, so
 * triggers before a listener is assigned are ignored.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Rhythm.View.Entity
{
    public class PlayerCollision : MonoBehaviour
    {
        public UnityAction<Collider2D> OnTriggerEnter2DListener = (Collider2D coll) => { };

        void Start()
        {

        }

        void Update()
        {

        }

        void OnTriggerEnter2D(Collider2D coll)
        {
            OnTriggerEnter2DListener(coll);
        }
    }
}
