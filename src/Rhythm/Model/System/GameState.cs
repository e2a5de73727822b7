/*
 * Lists the stages a run passes through, from setup to result.
 */
namespace Rhythm.Model.System
{
    /// <summary>
    /// ゲームの進行状態。GameProgress.NextState はこの宣言順に進む
    /// </summary>
    public enum GameState
    {
        Initializing,
        Loading,
        Ready,
        Playing,
        Failed,
        Clear,
        Result
    }
}
