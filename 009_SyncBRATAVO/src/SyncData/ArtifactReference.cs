namespace FTM.Sync.Data
{
    public class ArtifactReference : Identity
    {
    }
}
