/*
 * Forwards clicks from five UI buttons to the InputDataProvider on the same object: three buttons
 * add jump, diminish or double inputs, and two call StartInput and EndInput. The listeners are
 * added once, in Start, and are never removed. Any checks on the order of start, input and end
 * calls are left to the provider.
 */
using Rhythm.Model.Maker;
using UnityEngine;
using UnityEngine.UI;

namespace Rhythm.Presenter.Maker
{
    [RequireComponent(typeof(InputDataProvider))]
    public class InputPresenter : MonoBehaviour
    {
        private InputDataProvider cacheInputDataProvider;
        private InputDataProvider inputDataProvider { get { return cacheInputDataProvider ?? (cacheInputDataProvider = GetComponent<InputDataProvider>()); } }
        [SerializeField] private Button jumpButton;
        [SerializeField] private Button diminishButton;
        [SerializeField] private Button doubleButton;
        [SerializeField] private Button startButton;
        [SerializeField] private Button endButton;

        private void Start()
        {
            Initialize();
        }

        private void Update()
        {
        }

        /// <summary>
        /// AddListener appends to the button's existing handlers, so calling this more than once
        /// would send each click more than once.
        /// </summary>
        private void Initialize()
        {
            jumpButton.onClick.AddListener(() =>
            {
                inputDataProvider.AddJumpInput();
            });

            diminishButton.onClick.AddListener(() =>
            {
                inputDataProvider.AddDiminishInput();
            });

            doubleButton.onClick.AddListener(() =>
            {
                inputDataProvider.AddDoubleInput();
            });

            startButton.onClick.AddListener(() =>
            {
                inputDataProvider.StartInput();
            });

            endButton.onClick.AddListener(() =>
            {
                inputDataProvider.EndInput();
            });
        }
    }
}
