namespace FTM.Sync.Data
{
    /// <summary>
    /// A link from a media or citation record to a person: Id is the person's local id, AmtId its
    /// online id, ClientId the link's own local id.
    /// </summary>
    public class PersonReference : Identity
    {
    }
}
