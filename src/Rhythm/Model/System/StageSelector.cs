/*
 * Loads the StageList CSV from Resources into rows of comma-split fields. It then runs SaveData
 * for stages 1 to 20, so the list needs at least 20 rows. CurrentStageId starts at -1 and
 * IsSelected at false until SetStageId and SelectStage change them.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UniRx;

namespace Rhythm.Model.System
{
    /// <summary>
    /// ステージの選択を管理するクラス
    /// </summary>
    public class StageSelector : MonoBehaviour
    {
        private List<string[]> csvDataList = new List<string[]>();

        public IntReactiveProperty CurrentStageId { get; private set; }

        public BoolReactiveProperty IsSelected { get; private set; }

        private void Awake()
        {
            CurrentStageId = new IntReactiveProperty(-1);
            IsSelected = new BoolReactiveProperty(false);
        }

        private void Start()
        {
            Initialize();
        }

        private void Update()
        {
            
        }

        private void Initialize()
        {
            TextAsset csvFile = Resources.Load("CSV/StageList") as TextAsset;
            StringReader reader = new StringReader(csvFile.text);
            // Peek returns -1 at the end of the text, so every line, including an empty one,
            // becomes a row.
            while (reader.Peek() > -1)
            {
                string line = reader.ReadLine();
                csvDataList.Add(line.Split(','));
            }

            for (int i = 1; i <= 20; i++)
            {
                SaveData(i);
            }
        }

        public void SelectStage()
        {
            IsSelected.Value = true;
        }

        public void SaveData(int stageId)
        {
            // Stage n reads row n-1 and its second field. For example, stage 2 checks
            // "MinContinueCount" plus row 1's field. If that key holds anything other than the -1
            // default and CanPlay2 is still 0, it sets CanPlay2 to 1. Nothing here sets it back to
            // 0.
            if (stageId != -1 && PlayerPrefs.GetInt("CanPlay" + stageId, 0) == 0 && PlayerPrefs.GetInt("MinContinueCount" + csvDataList[stageId - 1][1], -1) != -1)
            {
                PlayerPrefs.SetInt("CanPlay" + stageId, 1);
            }
        }

        public void SetStageId(int stageId)
        {
            CurrentStageId.Value = stageId;
        }
    }
}
