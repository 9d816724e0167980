namespace FTM.Sync.Shared.API3
{
    /// <summary>
    /// Writes a sync project's records into the online tree API's requests (people, facts,
    /// relationships, sources, citations, media and crops).
    /// </summary>
    public class AP3TreesDataWriter
    {
    }
}
