namespace FTM.Services
{
    /// <summary>
    /// A person as the search service exchanges it.
    /// </summary>
    public class PersonType
    {
        public string ID { get; set; }
        public PersonNameType Name { get; set; }
        public SexType Sex { get; set; }
        public FactType[] Facts { get; set; }
    }
}
