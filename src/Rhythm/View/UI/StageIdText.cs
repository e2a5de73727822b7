/*
 * Fills the Text's own content, used as a format string, with
 * GimmickInstantiationPresenter.StageId once at start.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Rhythm.Model.System;
using Rhythm.Presenter.System;

namespace Rhythm.View.UI
{
    public class StageIdText : MonoBehaviour
    {
        private Text cacheText;
        private Text text
        {
            get
            {
                return cacheText ?? (cacheText = GetComponent<Text>());
            }
        }

        [Inject]
        private GameProgress gameProgress;

        void Start()
        {
            // The format string is overwritten by its result, so the template is gone after this
            // call.
            text.text = string.Format(text.text, GimmickInstantiationPresenter.StageId);
        }

        void Update()
        {

        }
    }
}
