using UnityEngine;

/// <summary>
/// Gives screen sizes in a 1080x1920 reference space, widened for screens that are wider than 9:16.
/// </summary>
public static class ScreenSize
{
    public static float Width()
    {
        // For example, 1080x1920 gives a ratio of 1 and returns 1080, while 1440x1920 gives a
        // factor of 1.333 and returns 1440.
        return Mathf.Max(1080, 1080 * (System.Convert.ToSingle(Screen.width) / System.Convert.ToSingle(Screen.height) / (9.0f / 16.0f)));
    }

    public static float Height()
    {
        // The screen's height at the 1080 reference width: 1440x2560 gives 1920, and 1080x2340
        // gives 2340.
        return Mathf.Max(1080 * System.Convert.ToSingle(Screen.height) / System.Convert.ToSingle(Screen.width), 1920 * (System.Convert.ToSingle(Screen.width) / System.Convert.ToSingle(Screen.height) / (9.0f / 16.0f)));
    }
}
