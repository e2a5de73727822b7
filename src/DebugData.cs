/// <summary>
/// One move for TouchDebuger to replay: the obstacle id and its time in seconds.
/// </summary>
public class DebugData
{
    public float Time { get; set; }

    public int Id { get; set; }
}
