namespace FTM.Charting.Shared.Containers
{
    /// <summary>
    /// A value that can be found by an integer key (a person id for chart nodes).
    /// </summary>
    public interface IKey
    {
        int Key { get; }
    }
}
