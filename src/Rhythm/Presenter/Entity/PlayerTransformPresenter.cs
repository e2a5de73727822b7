/*
 * Connects two on-screen buttons and the game state to the player's movement. A press on the right
 * button jumps and a press on the left diminishes, each at the current game speed and each ignored
 * while the same action is still running. Update moves the player by the game speed in every frame
 * while the state is Playing, Clear or Result. The first frame in those states is skipped.
 */
using Rhythm.Model.System;
using Rhythm.View.Entity;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace Rhythm.Presenter.Entity
{
    [RequireComponent(typeof(PlayerTransform))]
    public class PlayerTransformPresenter : MonoBehaviour 
    {
        private PlayerTransform cachePlayerTransform;
        private PlayerTransform playerTransform { get { return cachePlayerTransform ?? (cachePlayerTransform = GetComponent<PlayerTransform>()); } }
        [Inject] private GameProgress gameProgress;
        [SerializeField] private EventTrigger rightButton;
        private AudioSource rightSource;
        [SerializeField] private EventTrigger leftButton;
        private AudioSource leftSource;

        private void Start()
        {
            // Each button carries its own AudioSource, so a successful press plays the sound on
            // the button that was touched.
            rightSource = rightButton.GetComponent<AudioSource>();
            leftSource = leftButton.GetComponent<AudioSource>();
            EventTrigger.Entry entry = new EventTrigger.Entry();
            // PointerDown fires as soon as the touch lands, without waiting for release as a click
            // would.
            entry.eventID = EventTriggerType.PointerDown;
            entry.callback.AddListener((data) =>
            {
                if (!playerTransform.IsJumping.Value)
                {
                    playerTransform.Jump(gameProgress.Speed);
                    rightSource.Play();
                }
            });
            rightButton.triggers.Add(entry);

            // A fresh Entry is needed here; reusing the first one would give the left button the
            // jump callback as well.
            entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerDown;
            entry.callback.AddListener((data) =>
            {
                if (!playerTransform.IsDiminishing.Value)
                {
                    playerTransform.Diminish(gameProgress.Speed);
                    leftSource.Play();
                }
            });
            leftButton.triggers.Add(entry);
        }

        /// <summary>
        /// Records whether the first frame in a moving state has already passed. It goes back to
        /// false in any other state, so the one-frame skip happens again each time movement
        /// resumes.
        /// </summary>
        private bool FrameFlag;
        private void Update()
        {
            if (gameProgress.CurrentState.Value == GameState.Playing || gameProgress.CurrentState.Value == GameState.Clear || gameProgress.CurrentState.Value == GameState.Result)
            {
                // On entering a moving state, for example Ready to Playing, the first frame only
                // sets the flag and returns, and movement starts on the next frame.
                if (!FrameFlag)
                {
                    FrameFlag = true;
                    return;
                }
                playerTransform.Move(gameProgress.Speed);
            }
            else
            {
                FrameFlag = false;
            }
        }
    }
}
