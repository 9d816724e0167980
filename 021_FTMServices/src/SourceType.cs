namespace FTM.Services
{
    /// <summary>
    /// A source of a record.
    /// </summary>
    public class SourceType
    {
        public string ID { get; set; }
        public string PID { get; set; }
        public string Title { get; set; }
        public string Author { get; set; }
        public string CallNumber { get; set; }
        public string Comment { get; set; }
        public string PublishDate { get; set; }
        public string PublisherName { get; set; }
        public string PublishPlace { get; set; }
        public string RepositoryID { get; set; }
    }
}
