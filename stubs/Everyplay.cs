// Stand-in for the Everyplay recording SDK, which cannot be had here: nothing is recorded or
// shared. It keeps whether it records and prints each call the game makes.
using System;
using System.Collections.Generic;
using System.Linq;

public static class Everyplay
{
    /// <summary>
    /// True unless a test sets it, so that the game's unsupported branch can run.
    /// </summary>
    public static bool RecordingSupported { get; set; } = true;

    public static bool IsRecording { get; private set; }

    private static Dictionary<string, object> metadata = new Dictionary<string, object>();

    public static bool IsRecordingSupported()
    {
        return RecordingSupported;
    }

    public static void Initialize()
    {
    }

    public static void StartRecording()
    {
        IsRecording = true;
        Console.WriteLine("Everyplay: recording started");
    }

    public static void StopRecording()
    {
        IsRecording = false;
        Console.WriteLine("Everyplay: recording stopped");
    }

    public static void SetMetadata(Dictionary<string, object> data)
    {
        metadata = data;
    }

    public static void ShowSharingModal()
    {
        Console.WriteLine("Everyplay: sharing modal with " + string.Join(", ", metadata.Select(m => m.Key + "=" + m.Value)));
    }
}
