namespace Rhythm.Presenter.UI
{
    /// <summary>
    /// Where ShareButtonPresenter shares the clear.
    /// </summary>
    public enum ShareType
    {
        Facebook,
        Twitter,
        Video
    }
}
