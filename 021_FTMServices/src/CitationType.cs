namespace FTM.Services
{
    /// <summary>
    /// A citation of a record: the source it cites, its text and detail, and the media it refers to.
    /// </summary>
    public class CitationType
    {
        public string ID { get; set; }
        public string PID { get; set; }
        public string SourceID { get; set; }
        public string Text { get; set; }
        public string Detail { get; set; }
        public string[] MediaReferences { get; set; }
    }
}
