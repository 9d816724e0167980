// Stand-in for the GEDCOM X model library's known-type enumerations (Gx.Types), holding only the
// values the FamilySearch download and helper code names. Each value's URI is
// "http://gedcomx.org/" followed by its name; OTHER stands for any URI that names none of them.
namespace Gx.Types
{
    public enum FactType
    {
        OTHER,
        Adoption, AdoptiveParent, AdultChristening, Annulment, Baptism, BarMitzvah, BatMitzvah, BiologicalParent,
        Birth, Blessing, Burial, Caste, Census, Christening, Circumcision, Confirmation, Cremation, Death, Divorce,
        DivorceFiling, Education, Emigration, Engagement, Ethnicity, Excommunication, FirstCommunion, FosterParent,
        Funeral, GuardianParent, Immigration, Marriage, MarriageBanns, MarriageContract, MarriageLicense,
        MarriageNotice, Medical, MilitaryService, Mission, MoveFrom, MoveTo, Nationality, Naturalization, Occupation,
        Ordination, PhysicalDescription, Probate, Property, Religion, Residence, Retirement, Separation,
        SociologicalParent, StepParent, Will,
    }

    public enum NameType
    {
        OTHER, BirthName, AlsoKnownAs, Nickname, DeathName, MarriedName, ReligiousName, FormalName, AdoptiveName,
    }

    public enum GenderType
    {
        OTHER, Male, Female, Unknown, Intersex,
    }

    public enum RelationshipType
    {
        OTHER, Couple, ParentChild,
    }
}
