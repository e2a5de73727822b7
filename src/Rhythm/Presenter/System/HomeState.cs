namespace Rhythm.Presenter.System
{
    /// <summary>
    /// Homeの画面状態
    /// </summary>
    public enum HomeState
    {
        Title,
        Select
    }
}
