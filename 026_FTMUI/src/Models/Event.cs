namespace FTM.UI.Models
{
    /// <summary>
    /// A person-model event with the status the online tree gives it (e.g. an ordinance's
    /// "READY" or "COMPLETED").
    /// </summary>
    public class Event : Fenbera.PersonModel.Event
    {
        public string Status { get; set; }
    }
}
