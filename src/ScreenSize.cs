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
        return Mathf.Max(Screen.width, 1080 * (System.Convert.ToSingle(Screen.width) / System.Convert.ToSingle(Screen.height) / (9.0f / 16.0f)));
    }

    public static float Height()
    {
        return Mathf.Max(Screen.height, 1920 * (System.Convert.ToSingle(Screen.width) / System.Convert.ToSingle(Screen.height) / (9.0f / 16.0f)));
    }
}
