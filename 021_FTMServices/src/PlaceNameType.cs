namespace FTM.Services
{
    /// <summary>
    /// A place name as written.
    /// </summary>
    public class PlaceNameType
    {
        public string Text { get; set; }
    }
}
