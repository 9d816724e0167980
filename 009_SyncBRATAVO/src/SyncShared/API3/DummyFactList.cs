namespace FTM.Sync.Shared.API3
{
    /// <summary>
    /// The facts (and attributes) written into a people request under temporary ids, so that the
    /// online ids the service answers with can be put back on them.
    /// </summary>
    public class DummyFactList
    {
    }
}
