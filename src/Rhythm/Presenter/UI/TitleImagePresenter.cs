/*
 * Places the title image and, if the home state's current value is Title, drops it to local Y 360
 * with a bouncing ease.
 */
using UnityEngine;
using Rhythm.Presenter.System;
using UniRx;
using Zenject;

namespace Rhythm.Presenter.UI
{
    public class TitleImagePresenter  : MonoBehaviour
    {
        [SerializeField] private Vector3 firstPosition = new Vector3(0, 360, 0);

        [Inject]
        private HomePresenter homePresenter;

        void Awake()
        {
            // When IsFirst is false, the image starts at firstPosition, which by default already
            // sits at Y 360.
            if (HomePresenter.IsFirst == false)
            {
                transform.localPosition = firstPosition;
            }
        }

        void Start()
        {
            Initialize();
        }

        void Update()
        {

        }

        void Initialize()
        {
            // First takes only one value, so the drop runs at most once for each subscription.
            homePresenter.CurrentState
                .First()
                .Where(currentState => currentState == HomeState.Title)
                .Subscribe(currentState =>
                {
                    LeanTween.moveLocalY(gameObject, 360, 1).setEaseOutBounce();
                });
        }
    }
}
