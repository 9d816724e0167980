namespace FTM.UI.Models
{
    /// <summary>
    /// The program's view of a person-model container: the person it is about.
    /// </summary>
    public class Container
    {
        public Fenbera.PersonModel.Person Root { get; set; }
    }
}
