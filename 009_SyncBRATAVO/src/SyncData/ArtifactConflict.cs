namespace FTM.Sync.Data
{
    public class ArtifactConflict : Conflict<Artifact>
    {
        public ArtifactConflict(Artifact ftm, Artifact amt)
            : base(ftm, amt)
        {
        }
    }
}
