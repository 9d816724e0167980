namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// Anything that refers to a master source.
    /// </summary>
    public interface IMasterSourceContainer
    {
        IMasterSource Master { get; set; }
    }
}
