/*
 * Builds a stage from a CSV text asset chosen by the static StageId. The first row sets the speed,
 * the background sprite and the creator score. The rows between the first and last each spawn one
 * gimmick, and the last row places the goal. The music clip loads asynchronously in a coroutine of
 * its own. The spawning coroutine advances the game state once before it begins and once after the
 * goal is placed, and yields every four gimmicks so a long stage builds over several frames.
 */
using Rhythm.Model.System;
using Rhythm.Presenter.Entity;
using Rhythm.Presenter.UI;
using Rhythm.View.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Rhythm.Presenter.System
{
    public class GimmickInstantiationPresenter : MonoBehaviour
    {
        [SerializeField] private List<GimmickPresenter> GimmickList;
        [SerializeField] private List<SpriteRenderer> BackgroundList;
        [SerializeField] private List<Sprite> SpriteList;
        [SerializeField] private GameObject goal;
        [Inject] private GameProgress gameProgress;
        [Inject] private DiContainer diContainer;
        [Inject] private AudioSource audioSource;
        [SerializeField] private TouchDebuger TouchDebuger;
        [SerializeField] private PercentTextPresenter percentTextPresenter;

        /// <summary>
        /// Static so it survives scene loads; other presenters build per-stage PlayerPrefs keys
        /// from it, so it must hold the intended stage before this scene starts.
        /// </summary>
        public static int StageId = 1;

        private void Start()
        {
            Initialize();
        }

        private void Update()
        {
        }

        private void Initialize()
        {
            // The ID is zero-padded to four digits: StageId 7 loads "CSV/Stage0007".
            TextAsset csvFile = Resources.Load(string.Format("CSV/Stage{0:D4}", StageId)) as TextAsset;
            StringReader stringReader = new StringReader(csvFile.text);
            List<string[]> csvDataList = new List<string[]>();
            // Peek returns -1 only at the end of the text, so every line, including blank ones,
            // becomes a row of comma-separated fields.
            while (stringReader.Peek() > -1)
            {
                string data = stringReader.ReadLine();
                csvDataList.Add(data.Split(','));
            }

            // First row holds the speed in column 0, the one-based background index in column 1
            // and the creator score in column 2.
            gameProgress.SetSpeed(Convert.ToSingle(csvDataList[0][0], CultureInfo.InvariantCulture));
            gameProgress.SetCreatorScore(Convert.ToInt32(csvDataList[0][2]));
            StartCoroutine(CoSetMusic());
            StartCoroutine(CoSetGimmick(csvDataList));
        }

        private IEnumerator CoSetMusic()
        {
            // The clip is only assigned here; nothing in this class starts playback.
            ResourceRequest request = Resources.LoadAsync<AudioClip>(string.Format("Sounds/bgm{0:D4}", StageId));
            yield return request;
            audioSource.clip = request.asset as AudioClip;
        }

        private IEnumerator CoSetGimmick(List<string[]> csvDataList)
        {
            gameProgress.NextState();
            foreach(var background in BackgroundList)
            {
                // The CSV index is one-based: a value of 1 selects SpriteList[0]. Every background
                // renderer gets the same sprite.
                background.sprite = SpriteList[Convert.ToInt32(csvDataList[0][1]) - 1];
            }
            int frame = 0;
            // This skips the header and leaves out the final row, which places the goal. With 10
            // rows, rows 1 to 8 spawn gimmicks and row 9 is the goal.
            foreach (var gimmickData in csvDataList.Skip(1).Take(csvDataList.Count - 2))
            {
                // Column 0 is a one-based index into GimmickList, and column 1 is a time value.
                GimmickPresenter gimmick = GimmickList[Convert.ToInt32(gimmickData[0]) - 1];
                // The x position is the time multiplied by the speed, plus 0.64: time 2 at speed 3
                // gives 7.64. The y position is copied from the prefab.
                GimmickPresenter instance = Instantiate(gimmick, new Vector2(Convert.ToSingle(gimmickData[1], CultureInfo.InvariantCulture) * gameProgress.Speed + 0.64f, gimmick.transform.localPosition.y), Quaternion.identity);
                // Injection is done by hand because these objects are created with Instantiate
                // rather than through the container, so their [Inject] fields would otherwise stay
                // empty.
                diContainer.InjectGameObject(instance.gameObject);
                if (TouchDebuger.gameObject.activeSelf)
                {
                    TouchDebuger.DebugDataList.Add(new DebugData() { Time = Convert.ToSingle(gimmickData[1], CultureInfo.InvariantCulture), Id = Convert.ToInt32(gimmickData[0]) });
                }

                frame++;
                // Only every fourth spawn yields, so 10 gimmicks take two yields and the last two
                // spawn in the same frame as the goal.
                if (frame == 4)
                {
                    frame = 0;
                    yield return null;
                }
            }
            // The goal uses the last row's time, but with an offset of 0.32 instead of 0.64.
            var instanceGoal = Instantiate(goal, new Vector2(Convert.ToSingle(csvDataList.Last()[1], CultureInfo.InvariantCulture) * gameProgress.Speed + 0.32f, goal.transform.localPosition.y), Quaternion.identity);
            diContainer.InjectGameObject(instanceGoal);
            // The percent display gets the goal's x, which gives it the length of the run.
            percentTextPresenter.SetGoalPosition(instanceGoal.transform.localPosition.x);
            gameProgress.NextState();
        }
    }
}
