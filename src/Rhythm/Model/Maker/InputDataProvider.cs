/*
 * Records a stage chart from key presses and writes it out as CSV. Q plays the stage's clip,
 * zeroes the clock and empties the list. A, S and D play feedback sounds and append a jump,
 * diminish or double entry stamped with the clock. W appends one last jump entry and writes a
 * header plus every entry to a file named after the stage. stageId is 1-based and selects the
 * element of each per-stage array, so every one of those arrays needs at least stageId elements.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Rhythm.Model.Data;

namespace Rhythm.Model.Maker
{
    /// <summary>
    /// キー入力からステージデータを作成するクラス
    /// </summary>
    public class InputDataProvider : MonoBehaviour
    {
        [SerializeField]
        private int stageId;

        [SerializeField]
        private float[] speed;

        [SerializeField]
        private int[] backgroundId;

        [SerializeField]
        private int[] jumpGimmickLevel;

        [SerializeField]
        private int[] diminishGimmickLevel;

        [SerializeField]
        private int[] doubleGimmickLevel;

        [SerializeField]
        private AudioSource audioSource;

        [SerializeField]
        private AudioSource audioSource1;

        [SerializeField]
        private AudioSource audioSource2;

        [SerializeField]
        private AudioClip[] audioClip;

        /// <summary>
        /// Seconds since the last StartInput, advanced in Update and copied onto each new entry as
        /// its Time.
        /// </summary>
        private float time;

        [SerializeField]
        private int[] creatorScore;

        /// <summary>
        /// Entries since the last Q press, in press order. StartInput clears it and EndInput writes
        /// it without clearing it.
        /// </summary>
        private List<GimmickData> GimmickDataList = new List<GimmickData>();

        private void Start()
        {
            time = 0f;
        }

        private void Update()
        {
            // Q is checked before A, S and D. If Q and A land in the same frame, the A entry goes
            // into the freshly cleared list with Time 0.
            if (Input.GetKeyDown(KeyCode.Q))
            {
                StartInput();
            }
            if (Input.GetKeyDown(KeyCode.W))
            {
                EndInput();
            }
            if (Input.GetKeyDown(KeyCode.A))
            {
                audioSource1.Play();
                AddJumpInput();
            }
            if (Input.GetKeyDown(KeyCode.S))
            {
                audioSource2.Play();
                AddDiminishInput();
            }
            if (Input.GetKeyDown(KeyCode.D))
            {
                audioSource1.Play();
                audioSource2.Play();
                AddDoubleInput();
            }

            // The clock advances after the key checks, so a press is stamped with the time elapsed
            // up to the previous frame.
            time += Time.deltaTime;
        }

        public void StartInput()
        {
            // The clip index is stageId - 1. For example, stageId 3 plays audioClip[2].
            audioSource.PlayOneShot(audioClip[stageId - 1]);
            time = 0f;
            GimmickDataList.Clear();
            Debug.Log("Start!");
        }

        public void EndInput()
        {
            // A final jump entry is added at the current time before writing. Pressing W twice
            // therefore adds two such entries.
            AddJumpInput();

            StreamWriter streamWriter;
            // D4 zero-pads the id, so stage 3 gives Stage0003.csv. CreateText replaces any
            // existing file at that path.
            FileInfo fileInfo = new FileInfo(Application.dataPath + string.Format("/Resources/CSV/Stage{0:D4}.csv", stageId));
            streamWriter = fileInfo.CreateText();
            // The header line is speed, backgroundId, creatorScore. One Id,Time line follows per
            // press since the last Q, in press order, with a point as the decimal separator.
            streamWriter.WriteLine(speed[stageId - 1].ToString(CultureInfo.InvariantCulture) + "," + backgroundId[stageId - 1] + "," + creatorScore[stageId - 1]);
            foreach (GimmickData gimmickData in GimmickDataList)
            {
                streamWriter.WriteLine(gimmickData.Id + "," + gimmickData.Time.ToString(CultureInfo.InvariantCulture));
            }
            streamWriter.Flush();
            streamWriter.Close();

            Debug.Log("Complete!");
        }

        public void AddJumpInput()
        {
            // The int overload of Random.Range excludes its upper bound. With a jump level of 3,
            // the Id is 1, 2 or 3.
            GimmickDataList.Add(new GimmickData { Id = Random.Range(1, 1 + jumpGimmickLevel[stageId - 1]), Time = time });
        }

        public void AddDiminishInput()
        {
            // Diminish Ids start at 5. With a level of 2, the Id is 5 or 6.
            GimmickDataList.Add(new GimmickData { Id = Random.Range(5, 5 + diminishGimmickLevel[stageId - 1]), Time = time });
        }

        public void AddDoubleInput()
        {
            // Double Ids start at 8. With a level of 3, the Id is 8, 9 or 10.
            GimmickDataList.Add(new GimmickData { Id = Random.Range(8, 8 + doubleGimmickLevel[stageId - 1]), Time = time });
        }
    }
}
