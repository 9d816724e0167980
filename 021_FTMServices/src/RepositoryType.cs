namespace FTM.Services
{
    /// <summary>
    /// The repository that holds a source.
    /// </summary>
    public class RepositoryType
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
    }
}
