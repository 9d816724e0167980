namespace FTM.Media.Views
{
    /// <summary>
    /// Used when skipping forward or backwards in spot events.
    /// </summary>
    public enum SkipDirection { None, Next, Previous }
}
