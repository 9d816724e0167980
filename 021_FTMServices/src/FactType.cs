namespace FTM.Services
{
    /// <summary>
    /// A fact of a person or family as the search service exchanges it.
    /// </summary>
    public class FactType
    {
        public FactTypeType Type { get; set; }
        public DateType Date { get; set; }
        public PlaceType Place { get; set; }
        public string Text { get; set; }
        public EvidenceType[] Evidence { get; set; }
    }
}
