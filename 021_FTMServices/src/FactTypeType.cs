namespace FTM.Services
{
    /// <summary>
    /// The kind of a fact: its tag and the label shown for it.
    /// </summary>
    public class FactTypeType
    {
        public FactTypeTypeName Name { get; set; }
        public string Label { get; set; }
    }
}
