namespace FTM.Services
{
    /// <summary>
    /// A fact's evidence: the citation that documents it and the record person it stands for.
    /// </summary>
    public class EvidenceType
    {
        public string CitationReference { get; set; }
        public string PID { get; set; }
    }
}
