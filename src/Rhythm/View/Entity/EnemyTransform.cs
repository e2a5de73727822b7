/*
 * Moves an enemy between its starting local height and 0.5 units above it, and records in
 * IsMovedDown which way it was last sent.
 */
using UnityEngine;

namespace Rhythm.View.Entity
{
    public class EnemyTransform : MonoBehaviour
    {
        private Vector3 firstPosition;

        public bool IsMovedDown = true;

        public bool CanJump = true;

        void Awake()
        {
            firstPosition = transform.localPosition;
        }

        void Start()
        {

        }

        void Update()
        {

        }

        public void ReturnFirst()
        {
            transform.localPosition = firstPosition;
            // After a reset, IsMovedDown is false when CanJump is true and true otherwise.
            IsMovedDown = !CanJump;
        }

        public void MoveUp(float speed)
        {
            // The duration shrinks as speed grows: speed 2 gives 0.64 seconds.
            LeanTween.moveLocalY(gameObject, firstPosition.y + 0.5f, 1.28f / speed);
            IsMovedDown = false;
        }

        public void MoveDown(float speed)
        {
            LeanTween.moveLocalY(gameObject, firstPosition.y, 1.28f / speed);
            IsMovedDown = true;
        }
    }
}
