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

        /// <summary>
        /// The repository's name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Its address.
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// Its e-mail address.
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Its phone number.
        /// </summary>
        public string Phone { get; set; }
    }
}
