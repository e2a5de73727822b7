/*
 * Shows the injected GameProgress's creator score, using the Text's original content as a format
 * string, and updates it on each published value.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Zenject;
using Rhythm.Model.System;

namespace Rhythm.View.UI
{
    public class CreatorScore : MonoBehaviour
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

        private string firstText;

        void Start()
        {
            // The template is captured before subscribing, because each published value overwrites
            // the text.
            firstText = text.text;
            gameProgress.CreatorScore
                .Subscribe(count => 
                {
                    text.text = string.Format(firstText, count);
                });
        }

        void Update()
        {

        }
    }
}
