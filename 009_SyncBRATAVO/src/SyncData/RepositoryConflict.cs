namespace FTM.Sync.Data
{
    public class RepositoryConflict : Conflict<Repository>
    {
        public RepositoryConflict(Repository ftm, Repository amt)
            : base(ftm, amt)
        {
        }
    }
}
