/*
 * Drives the player's local transform. Move slides it right by a frame-scaled step, and
 * ReturnFirst restores the position and scale captured in Awake. Jump and Diminish play timed
 * LeanTween sequences, and each divides its durations by speed. CurrentPosition republishes the
 * position after Move and ReturnFirst, while IsJumping and IsDiminishing stay true while their
 * sequences run.
 */
using UnityEngine;
using UniRx;

namespace Rhythm.View.Entity
{
    public class PlayerTransform : MonoBehaviour
    {
        private Rigidbody2D cacheRigidbody2D;

        private Rigidbody2D coverRigidbody2D
        {
            get
            {
                return cacheRigidbody2D ?? (cacheRigidbody2D = GetComponent<Rigidbody2D>());
            }
        }

        public Vector2ReactiveProperty CurrentPosition { get; private set; }

        private Vector3 firstPosition;

        private Vector3 firstScale;

        public BoolReactiveProperty IsJumping = new BoolReactiveProperty();

        public BoolReactiveProperty IsDiminishing = new BoolReactiveProperty();

        void Awake()
        {
            firstPosition = transform.localPosition;
            firstScale = transform.localScale;
            // Created in Awake rather than as a field initializer, so it is null until Awake has
            // run.
            CurrentPosition = new Vector2ReactiveProperty(transform.localPosition);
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
            transform.localScale = firstScale;
            CurrentPosition.Value = transform.localPosition;
        }

        public void Move(float speed)
        {
            transform.Translate(Vector3.right * Time.deltaTime * speed);
            CurrentPosition.Value = transform.localPosition;
        }

        public void Jump(float speed)
        {
            LTSeq seq  = LeanTween.sequence();

            // Both Y targets are read when Jump is called, so the player lands where it took off.
            // At speed 1 it rises 0.64 over 0.32 s, holds for 0.64 s, then falls over 0.32 s.
            seq
                .append(() => IsJumping.Value = true)
                .append(LeanTween.moveLocalY(gameObject, gameObject.transform.localPosition.y + 0.64f, 0.32f / speed))
                .append(0.64f / speed)
                .append(LeanTween.moveLocalY(gameObject, gameObject.transform.localPosition.y , 0.32f / speed))
                .append(() => IsJumping.Value = false);
        }

        public void Diminish(float speed)
        {
            LTSeq seq  = LeanTween.sequence();

            // Both scale targets come from the scale at call time: half of it first, then that
            // same scale back.
            seq
                .append(() => IsDiminishing.Value = true)
                .append(LeanTween.scale(gameObject, gameObject.transform.localScale * 0.5f, 0.32f / speed))
                .append(0.64f / speed)
                .append(LeanTween.scale(gameObject, gameObject.transform.localScale, 0.32f / speed))
                .append(() => IsDiminishing.Value = false);
        }
    }
}
