/*
 * Schedules test actions from DebugDataList when CoTest is called. Each entry fires after its Time
 * in seconds and triggers a jump, a diminish or both on the injected player, then plays the
 * matching test sound. The timers are tied to this component's lifetime through AddTo.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using System;
using System.Linq;
using Rhythm.View.Entity;
using Rhythm.Model.System;
using Zenject;

public class TouchDebuger : MonoBehaviour
{
    [Inject]
    private PlayerTransform playerTransform;

    [Inject]
    private GameProgress gameProgress;

    [SerializeField] private AudioSource testSouces1;

    [SerializeField] private AudioSource testSouces2;

    public List<DebugData> DebugDataList = new List<DebugData>();

    void Start()
    {

    }

    void Update()
    {

    }
    public void CoTest()
    {
        for (int i = 0; i < DebugDataList.Count(); i++)
        {
            // The Id band picks the action: up to 4 jumps, above 4 up to 7 diminishes, and above 7
            // does both; for example, Id 2 with Time 1.5 jumps 1.5 seconds after the call.
            if (DebugDataList[i].Id <= 4)
            {
                // The delay is read when the timer is scheduled, but gameProgress.Speed is read
                // only when the timer fires.
                Observable
                .Timer(TimeSpan.FromSeconds(DebugDataList[i].Time))
                .Subscribe(_ =>
                {
                    playerTransform.Jump(gameProgress.Speed);
                    testSouces1.Play();
                })
                .AddTo(this);
            }
            else if (DebugDataList[i].Id <= 7)
            {
                Observable
                .Timer(TimeSpan.FromSeconds(DebugDataList[i].Time))
                .Subscribe(_ =>
                {
                    playerTransform.Diminish(gameProgress.Speed);
                    testSouces2.Play();
                })
                .AddTo(this);
            }
            else
            {
                Observable
                .Timer(TimeSpan.FromSeconds(DebugDataList[i].Time))
                .Subscribe(_ =>
                {
                    playerTransform.Jump(gameProgress.Speed);
                    playerTransform.Diminish(gameProgress.Speed);
                    testSouces1.Play();
                    testSouces2.Play();
                })
                .AddTo(this);
            }
        }
    }
}
