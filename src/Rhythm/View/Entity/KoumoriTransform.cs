/*
 * Places a scrolling object ahead by a distance that grows with speed, keeps that spot for resets,
 * and slides it left each time Move is called.
 */
using UnityEngine;

namespace Rhythm.View.Entity
{
    public class KoumoriTransform : MonoBehaviour
    {
        private Vector3 firstPosition;

        void Start()
        {

        }

        void Update()
        {

        }

        public void SetUp(float speed)
        {
            Vector3 pos = transform.localPosition;
            // With speed 2, x grows by 5; ReturnFirst goes to this stored spot only after SetUp
            // has run.
            pos.x += 2.5f * speed;
            transform.localPosition = pos;
            firstPosition = transform.localPosition;
        }

        public void ReturnFirst()
        {
            transform.localPosition = firstPosition;
        }

        public void Move(float speed)
        {
            transform.Translate(Vector3.left * Time.deltaTime * speed);
        }
    }
}
