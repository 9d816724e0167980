using FTM.Data.DB;

namespace FTM.Data.NextDB.Managers.Extended
{
    /// <summary>
    /// Child-relationship work the GEDCOM import asks of a manager that offers it; without it the
    /// import sets the preferred parents itself.
    /// </summary>
    public interface IExtendedDbChildRelationshipManager
    {
        void SetPreferredChildRelationshipIfAbsent(IDbPerson child, IDbChildRelationship childRelationship);
    }

    /// <summary>
    /// Citation linking the GEDCOM import asks of a manager that offers it: a citation is linked
    /// to a fact only once; without it the import links through the fact.
    /// </summary>
    public interface IExtendedDbCitationLinkManager
    {
        void AddUniqSource(IDbFact fact, IDbSource source, ref IDbSourceLink sourceLink, bool? isSource);
    }
}
