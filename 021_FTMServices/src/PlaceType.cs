namespace FTM.Services
{
    /// <summary>
    /// The place of a fact.
    /// </summary>
    public class PlaceType
    {
        public PlaceNameType Name { get; set; }
    }
}
