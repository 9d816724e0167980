namespace FTM.Services
{
    /// <summary>
    /// A person's name as the search service exchanges it.
    /// </summary>
    public class PersonNameType
    {
        public string GivenName { get; set; }
        public string LastName { get; set; }
        public string Suffix { get; set; }
    }
}
