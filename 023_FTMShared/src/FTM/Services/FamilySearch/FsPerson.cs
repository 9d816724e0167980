using Fenbera.PersonModel;

namespace FTM.Services.FamilySearch
{
    /// <summary>A FamilySearch tree person: a person-model person with its temple ordinance status
    /// (e.g. "READY"), read by the LDS ordinance views.</summary>
    public class FsPerson : Person
    {
        public string OrdinanceStatus { get; set; }
    }
}
