namespace FTM.Services
{
    /// <summary>
    /// A record the search service fetched: its people and families, the focus person, and the
    /// citations, sources, repositories and media that document it; View is the page showing it.
    /// </summary>
    public class RecordType
    {
        public string ID { get; set; }
        public string Focus { get; set; }
        public PersonType[] People { get; set; }
        public ClanType[] Clans { get; set; }
        public CitationType[] Citation { get; set; }
        public SourceType[] Source { get; set; }
        public RepositoryType[] Repository { get; set; }
        public MediaType[] Media { get; set; }
        public EndpointType View { get; set; }
    }
}
