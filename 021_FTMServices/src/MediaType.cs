namespace FTM.Services
{
    /// <summary>
    /// A media item of a record: where it is found and its caption.
    /// </summary>
    public class MediaType
    {
        public string ID { get; set; }
        public string PID { get; set; }
        public string Location { get; set; }
        public string Caption { get; set; }
        public string Description { get; set; }
        public string Date { get; set; }
    }
}
