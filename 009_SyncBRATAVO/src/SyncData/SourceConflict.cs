namespace FTM.Sync.Data
{
    public class SourceConflict : Conflict<Source>
    {
        public SourceConflict(Source ftm, Source amt, bool isRepositoryEqual)
            : base(ftm, amt)
        {
            IsRepositoryEqual = isRepositoryEqual;
        }

        /// <summary>
        /// Both versions name the same repository.
        /// </summary>
        public bool IsRepositoryEqual { get; }
    }
}
