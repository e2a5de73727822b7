using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// FPSを表示するクラス
/// </summary>
public class FPSChecker : MonoBehaviour
{
    private int frameCount;

    private float nextTime;

    public Text text;

    private void Start()
    {
        DontDestroyOnLoad(gameObject);
        nextTime = Time.time + 1f;
    }

    private void Update()
    {
        if (Time.time >= nextTime)
        {
            text.text = "FPS:" + frameCount;
            frameCount = 0;
            // Advancing by exactly one second keeps the windows aligned, so each text shows the
            // frames counted in one window.
            nextTime++;
        }

        // Counted after the check, so the frame that closes a window opens the next one.
        frameCount++;
    }
}
