namespace Rhythm.View.UI
{
    /// <summary>
    /// How FadeTransition fades: by canvas alpha or by a material's _Cutoff value.
    /// </summary>
    public enum FadeMode
    {
        Alpha,
        Cutout
    }
}
