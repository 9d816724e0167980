namespace FTM.UI.PublishModule.Models.Reports
{
    /// <summary>
    /// The data to represent a single spouse bio
    /// </summary>
    public class AncestorSpouseBioData : IndexableData
    {

        /// <summary>
        /// Holds the spouse's bio text.
        /// </summary>
        public string SpouseBios { get; set; }
    }
}
