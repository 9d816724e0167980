namespace FTM.Sync.Data
{
    public class Repository : Identity
    {
        public bool IsPrivate { get; set; }

        public override bool Equals(object obj)
        {
            var other = obj as Repository;
            return other != null && IsPrivate == other.IsPrivate;
        }

        public override int GetHashCode()
        {
            return IsPrivate.GetHashCode();
        }
    }
}
