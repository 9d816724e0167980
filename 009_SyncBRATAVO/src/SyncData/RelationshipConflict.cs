namespace FTM.Sync.Data
{
    public class RelationshipConflict : Conflict<Relationship>
    {
        public RelationshipConflict(Relationship ftm, Relationship amt)
            : base(ftm, amt)
        {
        }
    }
}
