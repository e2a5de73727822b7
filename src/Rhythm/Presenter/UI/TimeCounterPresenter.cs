/*
 * Regenerates lives over time and shows the countdown to the next one. Every fourth frame, if
 * "Life" is below 20 and a "LifeTime" stamp exists, it adds one life per full five minutes since
 * the stamp, capped at 20. It then moves the stamp forward by those whole periods and writes the
 * remaining time as mm:ss. At full life the text is cleared.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Rhythm.Model.System;
using System;

namespace Rhythm.Presenter.UI {
    public class TimeCounterPresenter : MonoBehaviour {

        [Inject] private GameProgress gameProgress;

        private Text cacheText;
        private Text text {
            get { return cacheText ?? (cacheText = GetComponent<Text>()); }
        }

        private int wait;

        void Start() {

            
        }

        // Update is called once per frame
        void Update() {
            // wait is post-incremented through 0, 1 and 2, fires on 3 and resets, so the body runs
            // once every four frames.
            if (wait++ == 3)
            {
                wait = 0;
                if (PlayerPrefs.GetInt("Life", 20) < 20)
                {
                    if (PlayerPrefs.GetString("LifeTime", string.Empty) == string.Empty)
                    {
                        // No stamp means regeneration has not started yet. StartButtonPresenter
                        // writes it when a life is spent from full.
                        return;
                    }
                    DateTime currentTime = DateTime.UtcNow;
                    DateTime lifeTime = DateTime.Parse(PlayerPrefs.GetString("LifeTime"));
                    TimeSpan ts = currentTime - lifeTime;

                    if (ts >= TimeSpan.FromMinutes(5))
                    {
                        // Example: with life 15 and the stamp 12 minutes old, floor(12/5) is 2.
                        // Life becomes 17, the stamp moves 10 minutes ahead, and ts keeps the 2
                        // leftover minutes.
                        PlayerPrefs.SetInt("Life", Mathf.Min(20, PlayerPrefs.GetInt("Life") + Mathf.FloorToInt(Convert.ToSingle(ts.TotalMinutes / 5))));
                        // Advancing the stamp by whole periods only keeps the partial progress
                        // toward the next life.
                        var time = lifeTime + TimeSpan.FromMinutes(5 * Mathf.FloorToInt(Convert.ToSingle(ts.TotalMinutes / 5)));
                        PlayerPrefs.SetString("LifeTime", time.ToString());
                        ts -= TimeSpan.FromMinutes(5 * Mathf.FloorToInt(Convert.ToSingle(ts.TotalMinutes / 5)));
                    }
                    
                    if (PlayerPrefs.GetInt("Life", 20) < 20)
                    {
                        // With 2 minutes elapsed, the countdown is 5:00 + 0:01 - 2:00 = 3:01,
                        // shown as "03:01".
                        var countdown = TimeSpan.FromMinutes(5) + TimeSpan.FromSeconds(1) - ts;
                        text.text = string.Format("{0:D2}:{1:D2}", countdown.Minutes, countdown.Seconds);
                    }
                    else
                        text.text = string.Empty;
                }
                else
                {
                    text.text = string.Empty;
                }
            }
        }
    }
}
