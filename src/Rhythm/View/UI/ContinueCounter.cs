/*
 * Uses the Text's initial content as a format string and writes counts into it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Rhythm.View.UI
{
    public class ContinueCounter : MonoBehaviour
    {
        private Text cacheCounter;
        private Text counter
        {
            get
            {
                return cacheCounter ?? (cacheCounter = GetComponent<Text>());
            }
        }

        private string firstText;

        void Start()
        {
            // The template is captured once, so later calls don't format text that is already
            // formatted.
            if (firstText == null)
            {
                firstText = counter.text;
            }
        }

        void Update()
        {

        }

        public void SetCount(int count)
        {
            // SetCount may run before Start, so the template is captured here as well.
            if (firstText == null)
            {
                firstText = counter.text;
            }

            counter.text = string.Format(firstText, count);
        }
    }
}
