namespace Rhythm.Model.Data
{
    /// <summary>
    /// One recorded obstacle: its id and its time in seconds.
    /// </summary>
    public class GimmickData
    {
        public int Id { get; set; }

        public float Time { get; set; }
    }
}
