using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    /// <summary>
    /// Fact type ids the person record and the reports test by name. The date entries are the
    /// facts that carry those dates; EndOfLine and Spouses are report items that are no fact.
    /// </summary>
    public static class FactType
    {
        public const int Name = FactTypeID.Name;
        public const int Sex = FactTypeID.Sex;
        public const int Birth = FactTypeID.Birth;
        public const int Death = FactTypeID.Death;
        public const int Marriage = FactTypeID.Marriage;
        // The FamilySearch person id; GEDCOM import stores _FSFTID as this fact.
        public const int PidFs = FactTypeID.PersonReferenceID;
        public const int BirthDate = Birth;
        public const int DeathDate = Death;
        public const int WeddingDate = Marriage;
        public const int EndOfLine = -1;
        public const int Spouses = -2;
    }
}
