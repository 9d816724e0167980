namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// Anything that refers to a master source (a citation or a reference to one); each names
    /// its own Master.
    /// </summary>
    public interface IMasterSourceContainer
    {
    }
}
